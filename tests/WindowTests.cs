/*
 * xUnit tests that drive the window menu through a Scene fixture, which each test disposes through
 * a using block. Windows are opened by sending a message through Global.mUIReceive. The tests then
 * read the menu buttons, sub-menu tabs and current content page from the scene, click with
 * Scene.Click, and call Frames before checks that need it. Some tests set global character fields
 * or UI flags first, to choose which case the menu takes.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using InterMsg;
using UnityEngine;
using Xunit;

public class WindowTests
{
    /// <summary>
    /// Wraps a FullShieldWindowMsg in a Msgparam and sends it as "uiToui"; sub and param default to
    /// null.
    /// </summary>
    static void Open(string window, string sub = null, object param = null)
    {
        Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(1, 0, new FullShieldWindowMsg(window, sub, param)));
    }

    static MenuInfo[] Buttons(Scene scene)
    {
        // Returns every MenuInfo under the item container in hierarchy order, so index 0 is the
        // first button.
        return scene.menu.items.GetComponentsInChildren<MenuInfo>();
    }

    static UISprite[] Tabs(Scene scene)
    {
        // Every UISprite under the sub-menu item parent counts as a tab.
        return scene.subMenu.itemsParent.GetComponentsInChildren<UISprite>();
    }

    [Fact]
    public void WindowShowsMenuSwitchesPagesAndCloses()
    {
        using (Scene scene = new Scene())
        {
            scene.Frames(1);
            Open("角色");
            scene.Frames(2);
            Assert.Equal("角色", scene.menu.titleLbl.text);
            // Opening 角色 builds one button per entry, marks the first with the selected sprite and
            // loads its page.
            Assert.Equal(new[] { "角色", "背包" }, Buttons(scene).Select(b => b.label.text));
            Assert.Equal("caidan_xuanzhong", Buttons(scene)[0].GetComponent<UISprite>().spriteName);
            Assert.Equal(-23.6f - 79, Buttons(scene)[1].transform.localPosition.y, 3);
            Assert.Equal("属性(Clone)", scene.window.afContent.curContent.name);
            Assert.Equal(1028, scene.menu.di.width);
            Assert.Equal(-490, scene.menu.leftTop.transform.localPosition.x);

            // Clicking the second button moves the title, the selected sprite and the page to 背包,
            // and the first button returns to the normal sprite.
            Scene.Click(Buttons(scene)[1]);
            Assert.Equal("背包", scene.menu.titleLbl.text);
            Assert.Equal("caidan_putong", Buttons(scene)[0].GetComponent<UISprite>().spriteName);
            Assert.Equal("caidan_xuanzhong", Buttons(scene)[1].GetComponent<UISprite>().spriteName);
            Assert.Equal("背包(Clone)", scene.window.afContent.curContent.name);
            scene.Frames(1);
            Assert.Empty(Tabs(scene));
            GameObject page = scene.window.afContent.curContent;
            // Clicking the button that is already selected must keep the same page instance.
            Scene.Click(Buttons(scene)[1]);
            Assert.Same(page, scene.window.afContent.curContent);

            // Closing hides the window, removes every button and turns the hotkey flag back on.
            Scene.Click(scene.menu.closeBtn.GetComponent<UIButtonMessage>());
            scene.Frames(1);
            Assert.False(scene.window.gameObject.activeSelf);
            Assert.Empty(Buttons(scene));
            Assert.True(scene.ui.mHotKey.OpenHotkey);

            // Closing the rune shop opens the rune panel again.
            Open("符文", "符文商店");
            scene.Frames(1);
            scene.menu.Close();
            scene.Frames(1);
            Assert.True(scene.window.gameObject.activeSelf);
            Assert.Equal("符文", scene.window.curMainMenu);
        }
    }

    [Fact]
    public void TitleSpacingFollowsLettersAndLength()
    {
        using (Scene scene = new Scene())
        {
            // Expected spacingX per title: the one with Latin letters gets 0, four characters give
            // 20, five give 0 and two give 48.
            var cases = new Dictionary<string, int> { ["VIP特权"] = 0, ["特惠活动"] = 20, ["五个字标题"] = 0, ["角色"] = 48 };
            foreach (var c in cases)
            {
                scene.menu.SetTitle(c.Key);
                Assert.Equal(c.Value, scene.menu.titleLbl.spacingX);
            }
            scene.menu.titleLbl.text = "角色";
            // An item without a title leaves the label as it was, while an item with a title shows
            // the title instead of its Name.
            scene.menu.SetTitle(new AfMenuItem { Name = "装备获取" });
            Assert.Equal("角色", scene.menu.titleLbl.text);
            scene.menu.SetTitle(new AfMenuItem { Name = "神炉", title = "神炉之力" });
            Assert.Equal("神炉之力", scene.menu.titleLbl.text);
        }
    }

    static int OfferBars(Scene scene)
    {
        // Counting scrollbar clones shows both whether Show added a scrollbar and whether repeated
        // calls added more.
        return scene.menu.items.transform.parent.GetComponentsInChildren<UIScrollBar>().Count(b => b.name == "VerticalScrollBar(Clone)");
    }

    [Fact]
    public void LongOfferListScrollsAndHidesRuneWhenOff()
    {
        using (Scene scene = new Scene())
        {
            Menu Offers(int n)
            {
                // Builds n offer entries plus a trailing 符文 entry, so Offers(6) gives 7 entries
                // and Offers(7) gives 8.
                return new Menu { menus = Enumerable.Range(0, n).Select(i => new AfMenuItem { Name = "特惠" + i }).Append(new AfMenuItem { Name = "符文" }).ToArray() };
            }
            Open("宝藏");
            scene.Frames(1);
            scene.menu.SetTitle("特惠");
            scene.menu.Show(Offers(6), new AfMenuItem { Name = "特惠0" });
            Assert.Null(scene.menu.items.GetComponent<UIPanel>());

            // Eight entries turn the list into a clipped vertical scroll view; the second call
            // checks that no second scrollbar is added.
            scene.menu.Show(Offers(7), new AfMenuItem { Name = "特惠0" });
            scene.menu.Show(Offers(7), new AfMenuItem { Name = "特惠0" });
            scene.Frames(1);
            Assert.Equal(1, OfferBars(scene));
            UIPanel panel = scene.menu.items.GetComponent<UIPanel>();
            Assert.Equal(UIDrawCall.Clipping.SoftClip, panel.clipping);
            Assert.Equal(UIScrollView.Movement.Vertical, scene.menu.items.GetComponent<UIScrollView>().movement);
            Assert.Equal(8, Buttons(scene).Count(b => b.GetComponent<UIDragScrollView>() != null));
            Assert.Equal(165, scene.menu.listBorader.GetComponent<UISprite>().width);

            // With IsOpenFW off, the three entries yield only two buttons because 符文 is dropped,
            // and without scrolling the border widens to 196.
            scene.ui.IsOpenFW = false;
            scene.menu.Show(Offers(2), new AfMenuItem { Name = "符文" }, 1);
            scene.Frames(1);
            Assert.Equal(2, Buttons(scene).Length);
            Assert.Equal(0, OfferBars(scene));
            Assert.Equal(196, scene.menu.listBorader.GetComponent<UISprite>().width);
        }
    }

    [Fact]
    public void LockedTabIsGreyAlertsAndOpensNothingUnlessReborn()
    {
        using (Scene scene = new Scene())
        {
            List<string> alerts = new List<string>();
            // Only "Alert" messages are kept; the handler is removed in finally so that a failed
            // assertion does not leave it attached.
            Application.LogCallback log = (text, stack, type) => { if (text.StartsWith("Alert")) alerts.Add(text); };
            Application.logMessageReceived += log;
            try
            {
                // 技能 needs level 30 and the character is level 20, so its tab is grey, shows the
                // required level and is not selectable.
                scene.ui.FunctionLevel["技能"] = 30;
                Global.mInterClient.mMainCharacter.mLevel = 20;
                Open("角色");
                scene.Frames(1);
                UISprite skill = Tabs(scene)[1];
                UILabel[] labels = skill.GetComponentsInChildren<UILabel>();
                Assert.Equal(Color.gray, labels[0].color);
                Assert.Equal("Lv.30", labels[1].text);
                Assert.Equal("anniu_putong", skill.spriteName);
                Assert.Equal(165, skill.transform.localPosition.x);

                // Clicking the locked tab logs exactly one alert and keeps the 属性 page.
                Scene.Click(skill);
                Assert.Contains("30 级开启技能系统", alerts.Single());
                Assert.Equal("属性(Clone)", scene.window.afContent.curContent.name);

                // With reborn level 1 the same tab unlocks even though mLevel stays 20.
                Global.mInterClient.mMainCharacter.mRebornLevel = 1;
                Open("角色");
                scene.Frames(1);
                skill = Tabs(scene)[1];
                Assert.Single(skill.GetComponentsInChildren<UILabel>());
                Scene.Click(skill);
                scene.Frames(1);
                Assert.Equal("技能(Clone)", scene.window.afContent.curContent.name);
                Assert.Equal("anniu_xuanzhong", Tabs(scene)[1].spriteName);
                Assert.Same(Tabs(scene)[1].transform, scene.subMenu.GetBtnTransform("技能"));

                // LittleWindowShow replaces the tabs with 甲 and 乙, so the old 技能 tab is no longer
                // found.
                scene.subMenu.LittleWindowShow(new[] { "甲", "乙" }, "乙");
                scene.Frames(1);
                Assert.Equal(new[] { 84f, 204f }, Tabs(scene).Select(t => t.transform.localPosition.x));
                Assert.Null(scene.subMenu.GetBtnTransform("技能"));
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
        }
    }
}
