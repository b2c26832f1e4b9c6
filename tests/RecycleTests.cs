/*
 * Drives the equipment-recycle panel end to end. MakeScene places items on the main character and
 * waits for the test server to return their definitions. Open sends a uiToui message for the 装备回收
 * window with a parameter and returns the panel built in its content; Reopen closes the menu
 * first. The parameter picks the container to list (0 the bag), or, as an item type id, starts a
 * guide through select, recycle, confirm and close. Selected cells add up a coin total in
 * vcoinLbl, and recycling sends positions to the server and removes the items.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using InterMsg;
using UnityEngine;
using Xunit;

public class RecycleTests
{
    const int Sword = 10001, Robe = 30001, Potion = 1001;

    // The character's items, with their definitions asked of the server.
    static Scene MakeScene(params (int position, int typeID)[] items)
    {
        Scene scene = new Scene();
        scene.Frames(1);
        foreach (var (position, typeID) in items)
        {
            // Only the item at position 6 gets a gem in mStone1, which triggers the gem warning on
            // recycling.
            Global.mInterClient.mMainCharacter.mItems[position] = new InterItem { mPosition = position, mTypeID = typeID, mStone1 = position == 6 ? 200001 : 0 };
        }
        foreach (int typeID in new[] { Sword, Robe, Potion })
        {
            Global.mInterClient.GetItemDesp(typeID, string.Empty);
        }
        // Waits for the server's replies to put all three definitions into mItemDesp2 before any
        // panel opens.
        Assert.True(scene.RunUntil(() => Global.mInterClient.mItemDesp2.Count == 3));
        return scene;
    }

    static RecycleVcoinPanel Open(Scene scene, int param)
    {
        Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(1, 0, new FullShieldWindowMsg("装备回收", null, param)));
        // Two frames let the window build its content before the panel is looked up.
        scene.Frames(2);
        return scene.window.afContent.curContent.GetComponent<RecycleVcoinPanel>();
    }

    static RecycleVcoinPanel Reopen(Scene scene, int param)
    {
        scene.menu.Close();
        scene.Frames(1);
        return Open(scene, param);
    }

    static RecycleVcoinItem[] Cells(RecycleVcoinPanel panel)
    {
        return panel.itemTransform.GetComponentsInChildren<RecycleVcoinItem>();
    }

    static int[] Listed(RecycleVcoinPanel panel)
    {
        // Empty cells return null from GetInterItem and are skipped, leaving the positions of
        // listed items.
        return Cells(panel).Where(c => c.GetInterItem() != null).Select(c => c.GetInterItem().mPosition).ToArray();
    }

    [Fact]
    public void RecyclePanelSelectsTotalsAndRecyclesThroughTheServer()
    {
        using (Scene scene = MakeScene((5, Sword), (6, Robe), (7, Potion), (1003, Sword)))
        {
            RecycleVcoinPanel panel = Open(scene, 0);
            // The bag grid has 40 cells. Only the equipment at 5 and 6 is listed; the potion at 7
            // and the sword at 1003 are not.
            Assert.Equal(40, Cells(panel).Length);
            Assert.Equal(new[] { 5, 6 }, Listed(panel).OrderBy(p => p));

            // Selecting all totals 70, and deselecting the sword at 5 leaves 20, so the sword is
            // worth 50 and the robe 20.
            Scene.Click(panel.allToggle);
            Assert.Equal("70", panel.vcoinLbl.text);
            Scene.Click(Cells(panel).First(c => c.GetInterItem()?.mPosition == 5));
            Assert.Equal("20", panel.vcoinLbl.text);

            Scene.Click(panel.breakDownBtnTran.GetComponent<UIButtonMessage>());
            // The robe at 6 holds a gem, so the confirm text warns about socketed gems.
            Assert.Equal("有装备镶嵌有宝石，是否继续回收？", scene.ui.confirmWindow.contentLabel.text);
            Scene.Click(scene.ui.confirmWindow.mEnterTitleLabel);
            Assert.Equal("0", panel.vcoinLbl.text);
            Assert.True(scene.RunUntil(() => Listed(panel).SequenceEqual(new[] { 5 })));
            // The request carries the container as bigPosition and the chosen positions.
            Assert.Contains(scene.server.Received, r => r.Contains("\"bigPosition\":0,\"positions\":[6]"));
            Assert.False(Global.mInterClient.mMainCharacter.mItems.ContainsKey(6));

            // One item is decomposed the same way; a removal at -24 leaves the grid as it is, and
            // the rebuilt grid starts from no selection and a zero total.
            Scene.Click(Cells(panel).First(c => c.GetInterItem()?.mPosition == 5));
            new RecycleVcoin().RecycleVc(new InterItem { mPosition = -24, mTypeID = Sword });
            new RecycleVcoin().RecycleVc((InterItem)Global.mInterClient.mMainCharacter.mItems[1003]);
            RecycleVcoinItem first = Cells(panel)[0];
            Assert.True(scene.RunUntil(() => !Global.mInterClient.mMainCharacter.mItems.ContainsKey(1003)));
            scene.Frames(1);
            // The cell taken before the removal now compares equal to null, so the grid was
            // rebuilt.
            Assert.True(first == null);
            Assert.Equal("0", panel.vcoinLbl.text);
            Scene.Click(Cells(panel).First(c => c.GetInterItem()?.mPosition == 5));
            // Selection restarted from nothing, so clicking 5 gives the sword's 50 alone.
            Assert.Equal("50", panel.vcoinLbl.text);
        }
    }

    [Fact]
    public void ContainersGridSizeAndConfirmTexts()
    {
        // 41 bag items are one more than the 40-cell grid, which grows to 50.
        List<(int, int)> items = Enumerable.Range(0, 41).Select(i => (i, Sword)).ToList();
        // With parameter 2 only 2049 is listed, not the sword at 2050.
        items.AddRange(new[] { (1003, Sword), (2049, Robe), (2050, Sword), (4000, Robe) });
        using (Scene scene = MakeScene(items.ToArray()))
        {
            RecycleVcoinPanel panel = Open(scene, 0);
            Assert.Equal(50, Cells(panel).Length);
            panel = Reopen(scene, 1);
            Assert.Equal(new[] { 1003 }, Listed(panel));
            panel = Reopen(scene, 2);
            Assert.Equal(new[] { 2049 }, Listed(panel));
            Assert.Equal(40, Cells(panel).Length);

            List<string> alerts = new List<string>();
            // An empty selection only logs an alert and opens no confirm window. The handler is
            // removed right after so that it records just this call.
            Application.LogCallback log = (text, stack, type) => alerts.Add(text);
            Application.logMessageReceived += log;
            panel.OnRecycleVcoinClick();
            Application.logMessageReceived -= log;
            Assert.Contains("Alert: 你未选中装备，无法回收", alerts);
            Assert.False(scene.ui.confirmWindow.gameObject.activeSelf);

            panel = Reopen(scene, 4);
            // With parameter 4 the item at 4000 fills the first cell and reaches the server as
            // bigPosition 4, position 0.
            Scene.Click(Cells(panel)[0]);
            panel.OnRecycleVcoinClick();
            Assert.Equal("确定回收选中的物品吗？", scene.ui.confirmWindow.contentLabel.text);
            Scene.Click(scene.ui.confirmWindow.mEnterTitleLabel);
            Assert.True(scene.RunUntil(() => scene.server.Received.Any(r => r.Contains("\"bigPosition\":4,\"positions\":[0]"))));
        }
    }

    [Fact]
    public void GuideChainSelectsRecyclesAndCloses()
    {
        using (Scene scene = MakeScene((5, Sword), (6, Robe)))
        {
            // Passing the robe's type id as the parameter starts the guide on that item; three
            // frames let it find its first target.
            RecycleVcoinPanel panel = Open(scene, Robe);
            scene.Frames(3);
            GuideTip guide = scene.ui.GuidePanel;
            Assert.Equal("选择物品", guide.tipLabel.text);
            // Each click on the guide frame performs the step and moves the tip on: select (total
            // 20), recycle (confirm opens), confirm, then close.
            Scene.Click(guide.frame);
            Assert.Equal("20", panel.vcoinLbl.text);
            Assert.Equal("点击回收", guide.tipLabel.text);
            Scene.Click(guide.frame);
            Assert.True(scene.ui.confirmWindow.gameObject.activeSelf);
            Assert.Equal("点击确定", guide.tipLabel.text);
            Scene.Click(guide.frame);
            Assert.Equal("点击关闭", guide.tipLabel.text);
            // For the last step the frame sits over the menu's close button.
            Assert.Equal(scene.menu.closeBtn.transform.position, guide.frame.transform.position);
            Assert.True(scene.RunUntil(() => scene.server.Received.Any(r => r.Contains("\"positions\":[6]"))));
            Scene.Click(guide.frame);
            scene.Frames(2);
            Assert.False(scene.window.gameObject.activeSelf);
            // After closing, the window is hidden and the guide is gone.
            Assert.True(scene.ui.GuidePanel == null);
        }
    }

    [Fact]
    public void ClosingReturnsToTheWindowItCameFrom()
    {
        using (Scene scene = MakeScene((5, Sword)))
        {
            // Closing after parameter 0 returns to the bag window (背包); closing after parameter 3
            // returns to the 宝藏 menu.
            Open(scene, 0);
            scene.menu.Close();
            scene.Frames(2);
            Assert.True(scene.window.gameObject.activeSelf);
            Assert.Equal("背包", scene.window.curMainMenu);

            Open(scene, 3);
            scene.menu.Close();
            scene.Frames(2);
            Assert.Equal("宝藏", scene.menu.titleLbl.text);
        }
    }
}
