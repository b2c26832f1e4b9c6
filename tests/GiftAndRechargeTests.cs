/*
 * Runs the gift, recharge and settings behaviour inside a Scene that is stepped frame by frame.
 * RunUntil waits on asynchronous work such as icon loads and server replies, and Click drives the
 * UI. Tests that need a Scene build and dispose their own. The gift tests feed SetData strings of
 * the form title:idxcount,...[:guide], and the recharge tests instantiate button and row prefabs
 * under the recharge panel. The last tests check a static id helper, the settings and the global
 * loader.
 */
using System.Linq;
using Example;
using InterMsg;
using UnityEngine;
using Xunit;

public class GiftAndRechargeTests
{
    /// <summary>
    /// Reads the cells afresh on every call, so each assertion sees the grid as it stands after the
    /// latest SetData and frames.
    /// </summary>
    static SevenDayItem[] Cells(Scene scene)
    {
        return scene.gift.ItemTran.GetComponentsInChildren<SevenDayItem>();
    }

    [Fact]
    public void GiftShowsCellsWithIconsTipAndClaimThroughGuide()
    {
        using (Scene scene = new Scene())
        {
            scene.Frames(1);
            // Duplicate ids are summed: 1001x2 and 1001x3 become one cell showing 5, beside 10001
            // showing 1. The trailing field starts a guide that points at the claim button.
            scene.gift.SetData("补偿礼包:1001x2,10001x1,1001x3:local_guide_buycom");
            Assert.Equal(new[] { "5", "1" }, Cells(scene).Select(c => c.Num.text));
            Assert.Equal("点击领取", scene.ui.GuidePanel.tipLabel.text);
            Assert.Equal(scene.gift.mButton.position, scene.ui.GuidePanel.frame.transform.position);

            // RunUntil waits for every icon; texture size and cell positions are then checked
            // after one more frame.
            Assert.True(scene.RunUntil(() => Cells(scene).All(c => c.ItemTex.mainTexture != null)));
            scene.Frames(1);
            Assert.Equal(64, Cells(scene)[0].ItemTex.mainTexture.width);
            // With two cells the grid keeps a cell width of 180, so the second cell sits at x 180.
            Assert.Equal(new[] { 0f, 180f }, Cells(scene).Select(c => c.transform.localPosition.x));
            // Only the second item gets the glow effect, tinted (200/255, 0, 1).
            Assert.False(Cells(scene)[0].ItemEffect.gameObject.activeSelf);
            Assert.True(Cells(scene)[1].ItemEffect.gameObject.activeSelf);
            Assert.Equal(new Color(200 / 255f, 0, 1), Cells(scene)[1].ItemEffect.color);
            string frame = scene.gift.SelectedEffect.spriteName;
            // The selection effect animates: three frames later its sprite name has changed and
            // still begins with 000.
            scene.Frames(3);
            Assert.NotEqual(frame, scene.gift.SelectedEffect.spriteName);
            Assert.StartsWith("000", scene.gift.SelectedEffect.spriteName);

            // Clicking a cell opens the item tip with the item's name and the potion prompt, and
            // shows the selection effect.
            Scene.Click(Cells(scene)[0]);
            Assert.Contains("金创药", scene.ui.itemTipPanel.tipLabel.text);
            Assert.Contains(PromptString.cItemHPRevo, scene.ui.itemTipPanel.tipLabel.text);
            Assert.True(scene.gift.SelectedEffect.gameObject.activeSelf);

            // Clicking the guide frame claims the gift. The server gets the compensation script,
            // the gift is gone, and the guide moves on to opening the shop, whose click opens the
            // 商城 menu.
            Scene.Click(scene.ui.GuidePanel.frame);
            Assert.True(scene.RunUntil(() => scene.server.Scripts.Contains("compensation")));
            scene.Frames(1);
            Assert.True(scene.gift == null);
            Assert.Equal("打开商城", scene.ui.GuidePanel.tipLabel.text);
            Scene.Click(scene.ui.GuidePanel.frame);
            scene.Frames(1);
            Assert.Equal("商城", scene.menu.titleLbl.text);
        }
    }

    [Fact]
    public void GiftParsesSingleItemAndSizesCellsByCount()
    {
        using (Scene scene = new Scene())
        {
            scene.Frames(1);
            // A single item gives one cell at width 180; without a trailing field no guide is
            // shown.
            scene.gift.SetData("补偿:1001x4");
            Assert.Equal("4", Cells(scene).Single().Num.text);
            Assert.Equal(180, scene.gift.mGrid.cellWidth);
            Assert.False(scene.ui.GuidePanel.gameObject.activeSelf);

            // Six entries give five cells. The four well-formed ones show 1, one malformed entry
            // yields no cell and the other shows 0. Five cells narrow the cell width from 180 to
            // 120.
            scene.gift.SetData("补偿:1x1,2x1,3x1,4x1,bad,5x");
            scene.Frames(1);
            Assert.Equal(new[] { "1", "1", "1", "1", "0" }, Cells(scene).Select(c => c.Num.text));
            Assert.Equal(120, scene.gift.mGrid.cellWidth);

            // The server has no definition for these: the cells keep asking, and get no glow.
            Assert.True(scene.RunUntil(() => scene.server.Received.Count(r => r.Contains("\"typeID\":1,")) >= 2));
            Assert.All(Cells(scene), c => Assert.False(c.OpenEffect));
        }
    }

    [Fact]
    public void RechargeButtonScrollsLongNameAndLightsOnClick()
    {
        using (Scene scene = new Scene())
        {
            // Three activity names of 2, 8 and 7 characters; the part after | is the button's id,
            // read back by GetId.
            RechargeActivityButton[] buttons = new[] { "首充|1", "充值送豪华大礼包|2", "七个字的活动名|3" }.Select(content =>
            {
                RechargeActivityButton button = (RechargeActivityButton)Object.Instantiate(scene.rechargeButton);
                button.transform.parent = scene.recharge.transform;
                button.newInit(content, scene.recharge);
                return button;
            }).ToArray();
            // Button 0 is lit first so the later click shows that lighting another button turns it
            // back off.
            buttons[0].SetButtonLight(true);
            // The 7-character name keeps a centred pivot, while the 8-character one is
            // left-pivoted; that is the label that scrolls below.
            Assert.Equal(UIWidget.Pivot.Center, buttons[2].labelName.pivot);
            Assert.Equal(UIWidget.Pivot.Left, buttons[1].labelName.pivot);
            Assert.Equal(2, buttons[1].GetId());

            Transform label = buttons[1].labelName.transform;
            // The long label scrolls left until x reaches -106, stays there for at least five
            // frames, then comes back to -100.
            Assert.True(scene.RunUntil(() => label.localPosition.x == -106));
            scene.Frames(5);
            Assert.Equal(-106, label.localPosition.x);
            Assert.True(scene.RunUntil(() => label.localPosition.x == -100));

            // A click lights only the clicked button (zianniu) and darkens the rest, including
            // button 0 lit above.
            Scene.Click(buttons[1]);
            Assert.Equal(new[] { "zuoan_hei", "zianniu", "zuoan_hei" }, buttons.Select(b => b.spriteBg.spriteName));
        }
    }

    [Fact]
    public void RechargeRowPlacesOneCellPerRewardWithItsCountAndIcon()
    {
        using (Scene scene = new Scene())
        {
            scene.Frames(1);
            RechargeRow row = (RechargeRow)Object.Instantiate(scene.rechargeRow);
            row.transform.parent = scene.recharge.transform;
            // The text before * is the row label; rewards follow as id&count, separated by |.
            row.Init("充值满100元*1001&2|10001&1", null);
            RechargeItem[] items = row.itemPanel.GetComponentsInChildren<RechargeItem>();
            Assert.Equal("充值满100元", row.labelText.text);
            Assert.Equal(new[] { "2", "1" }, items.Select(i => i.countLabel.text));
            // Reward cells are laid out 110 apart, starting at x -252.
            Assert.Equal(new[] { -252f, -142f }, items.Select(i => i.transform.localPosition.x));
            Assert.True(scene.RunUntil(() => items.All(i => i.icon.mainTexture != null)));
        }
    }

    [Fact]
    public void RenderQueueFollowsTheSpritesDrawCall()
    {
        using (Scene scene = new Scene())
        {
            // Effect renderers start at the material default of 3000 and take 3005 after one
            // frame. Setting the parent panel's depth to 7 moves them to 3007, so the queue tracks
            // that depth.
            Assert.All(scene.effects, r => Assert.Equal(3000, r.sharedMaterial.renderQueue));
            scene.Frames(1);
            Assert.All(scene.effects, r => Assert.Equal(3005, r.sharedMaterial.renderQueue));
            scene.renderQueue.transform.parent.GetComponent<UIPanel>().depth = 7;
            scene.Frames(1);
            Assert.All(scene.effects, r => Assert.Equal(3007, r.sharedMaterial.renderQueue));
        }
    }

    [Fact]
    public void IconIdsArePaddedToFiveDigits()
    {
        // Ids shorter than five digits are left-padded with zeros; a longer id such as 123456
        // passes through unchanged.
        Assert.Equal("00042", ToolsID2String.tran(42));
        Assert.Equal("00009", ToolsID2String.tran(9));
        Assert.Equal("01234", ToolsID2String.tran(1234));
        Assert.Equal("123456", ToolsID2String.tran(123456));
    }

    [Fact]
    public void SettingsPointTheConnectionAndTheLoads()
    {
        // Static settings are checked before any Scene exists.
        Assert.Equal("data/map/android/", config.INTER_ASSET_PATH);
        Assert.Equal("http://assets.example/game/data/android/", config.PlatAsset);
        using (Scene scene = new Scene())
        {
            scene.Frames(1);
            // A script sent through the global client reaches the test server, which records it in
            // Scripts.
            Global.mInterClient.ServerScript("ping");
            Assert.True(scene.RunUntil(() => scene.server.Scripts.Contains("ping")));

            byte[] loaded = null;
            bool failed = false;
            // An existing file arrives as bytes that make a 64-pixel-high texture. A missing file
            // calls back with null data, which the second RunUntil waits for.
            Global.netload.LoadData("data/i/00042.png", (data, param) => loaded = (byte[])data, null, false);
            Assert.True(scene.RunUntil(() => loaded != null));
            Assert.Equal(64, Global.byte2texture(loaded).height);
            Global.netload.LoadData("data/i/99999.png", (data, param) => failed = data == null, null, false);
            Assert.True(scene.RunUntil(() => failed));
        }
    }
}
