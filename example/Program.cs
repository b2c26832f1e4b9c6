/*
 * Drives the client through one scripted session inside a Scene and prints each result through
 * Show. It gives the main character a level and two items, then waits for four item definitions to
 * arrive. With those in place it builds a tooltip, opens the full-screen window and its tabs,
 * fills the gift popup, makes recharge buttons and a row, and runs the recycle page. Steps that
 * wait on the server's thread use RunUntil, while steps that only need messages or layout to
 * settle run a fixed number of frames. The definitions are loaded before anything reads them.
 */
using System;
using System.Linq;
using InterMsg;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Uses each part of the client once in the stand-in engine and prints what it shows.
    /// </summary>
    public static class Program
    {
        static void Show(string part, string text)
        {
            Console.WriteLine(part + ": " + text);
        }

        /// <summary>
        /// Sends the message to the UI root through SendMessage with direction 0, so the root's
        /// "uiToui" handler picks the work by type. Both calls in Main pass 1 with a
        /// FullShieldWindowMsg and then read the window that appears.
        /// </summary>
        static void UiToUi(int type, object msg)
        {
            Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(type, 0, msg));
        }

        public static void Main()
        {
            // Disposing the scene closes an open window, destroys the UI root and stops the
            // server, even if a step throws.
            using (Scene scene = new Scene())
            {
                // Global is filled when the UI root wakes, so one frame must run before
                // Global.mInterClient is read.
                scene.Frames(1);
                InterClient client = Global.mInterClient;
                CharObjInfo hero = client.mMainCharacter;
                // Level 20 is below the 30 that FunctionLevel sets for 技能 on the next line, which
                // is what makes the 技能 tab locked further down.
                hero.mLevel = 20;
                scene.ui.FunctionLevel["技能"] = 30;
                hero.mItems[5] = new InterItem { mPosition = 5, mTypeID = 10001 };
                hero.mItems[6] = new InterItem { mPosition = 6, mTypeID = 30001, mStone1 = 200001 };
                // Definitions come back on the server's thread, so the requests are only sent here
                // and RunUntil waits until all four are stored.
                foreach (int id in new[] { 1001, 10001, 30001, 200001 })
                {
                    client.GetItemDesp(id, string.Empty);
                }
                scene.RunUntil(() => client.mItemDesp2.Count == 4);

                Show("icon ids", ToolsID2String.tran(42) + " " + ToolsID2String.tran(123456));

                // No contrast item is passed, so no stat line is coloured against a worn item;
                // true asks for the SellPrice section.
                var tip = client.MakeItemTip((InterItem)hero.mItems[6], 30001, true);
                // Empty sections are dropped, so only the parts this item actually has are
                // printed.
                Show("tooltip", string.Join(" | ", tip.Where(t => t.Value.Length > 0).Select(t => t.Key + "=" + t.Value)));

                // No sub entry is given, so AfWindow.Open selects the first menu entry; two frames
                // let the frame and buttons lay out.
                UiToUi(1, new FullShieldWindowMsg("角色", null, null));
                scene.Frames(2);
                MenuInfo[] buttons = scene.menu.items.GetComponentsInChildren<MenuInfo>();
                Show("window", "title " + scene.menu.titleLbl.text + ", entries " + string.Join(",", buttons.Select(b => b.label.text + "(" + b.GetComponent<UISprite>().spriteName + ")")) + ", frame width " + scene.menu.di.width);
                Scene.Click(buttons[1]);
                Show("window", "clicked 背包: title " + scene.menu.titleLbl.text + ", page " + scene.window.afContent.curContent.name);

                // Selecting the first entry again rebuilds its tabs, and the frame after that lets
                // the tab sprites and labels settle before they are read.
                Scene.Click(buttons[0]);
                scene.Frames(1);
                UISprite[] tabs = scene.subMenu.itemsParent.GetComponentsInChildren<UISprite>();
                Show("tabs", string.Join(", ", tabs.Select(t => string.Join("/", t.GetComponentsInChildren<UILabel>().Select(l => l.text)) + " " + t.spriteName)));
                // The hero's level 20 is below the 30 set for 技能, so the page printed next is the
                // one that was already showing.
                Scene.Click(tabs[1]);
                Show("tabs", "locked 技能 clicked: page stays " + scene.window.afContent.curContent.name);
                // Closing runs AfWindow.Close through the frame, which clears the pages before the
                // gift popup is used.
                scene.menu.Close();
                scene.Frames(1);

                scene.gift.SetData("补偿礼包:1001x2,10001x1,1001x3:local_guide_buycom");
                // Gift icons load through the network loader, whose callbacks only run inside
                // frames, so this loops until every cell has a texture.
                scene.RunUntil(() => scene.gift.ItemTran.GetComponentsInChildren<SevenDayItem>().All(c => c.ItemTex.mainTexture != null));
                scene.Frames(1);
                SevenDayItem[] cells = scene.gift.ItemTran.GetComponentsInChildren<SevenDayItem>();
                Show("gift", string.Join(", ", cells.Select(c => c.name + " x" + c.Num.text + " at " + c.transform.localPosition.x + " glow " + (c.OpenEffect ? c.EffectColor : "none") + " icon " + c.ItemTex.mainTexture.width)));
                Scene.Click(cells[0]);
                Show("gift", "tip: " + scene.ui.itemTipPanel.tipLabel.text);
                // Clicking the guide frame leads to a claim request; the server records the
                // "compensation" script on its own thread, hence RunUntil.
                Scene.Click(scene.ui.GuidePanel.frame);
                scene.RunUntil(() => scene.server.Scripts.Contains("compensation"));
                Show("gift", "claimed; server scripts: " + string.Join(",", scene.server.Scripts) + "; guide now: " + scene.ui.GuidePanel.tipLabel.text);
                scene.ui.GuidePanel.CloseGuide(false);

                RechargeActivityButton[] rb = new[] { "首充|1", "累计充值送豪华大礼包|2" }.Select(c =>
                {
                    // Each button is cloned from the inactive template and parented under the
                    // activity, so the copy is live and belongs to that panel.
                    RechargeActivityButton b = (RechargeActivityButton)UnityEngine.Object.Instantiate(scene.rechargeButton);
                    b.transform.parent = scene.recharge.transform;
                    b.newInit(c, scene.recharge);
                    return b;
                }).ToArray();
                rb[0].SetButtonLight(true);
                // Twenty frames of 0.1 s each move time forward by 2 s, which the printed text
                // reports.
                scene.Frames(20);
                Show("recharge button", "long name at x " + rb[1].labelName.transform.localPosition.x + " after 2 s");
                Scene.Click(rb[1]);
                Show("recharge button", "clicked 2: " + string.Join(", ", rb.Select(b => b.GetId() + " " + b.spriteBg.spriteName)));

                RechargeRow row = (RechargeRow)UnityEngine.Object.Instantiate(scene.rechargeRow);
                row.transform.parent = scene.recharge.transform;
                row.Init("充值满100元*1001&2|10001&1", null);
                Show("recharge row", row.labelText.text + ": " + string.Join(", ", row.itemPanel.GetComponentsInChildren<RechargeItem>().Select(i => "x" + i.countLabel.text + " at " + i.transform.localPosition.x)));

                UiToUi(1, new FullShieldWindowMsg("装备回收", null, 0));
                scene.Frames(2);
                // The recycle page is whatever AfContent loaded from AfPage/装备回收, which Scene
                // registered with a RecycleVcoinPanel.
                RecycleVcoinPanel panel = scene.window.afContent.curContent.GetComponent<RecycleVcoinPanel>();
                Scene.Click(panel.allToggle);
                Show("recycle", "cells " + panel.itemTransform.childCount + ", all selected, total " + panel.vcoinLbl.text);
                panel.OnRecycleVcoinClick();
                Show("recycle", "confirm: " + scene.ui.confirmWindow.contentLabel.text);
                scene.ui.confirmWindow.PressOK();
                // The items are removed only when the server's answer arrives, so RunUntil waits
                // for the hero's item dictionary to empty.
                scene.RunUntil(() => hero.mItems.Count == 0);
                scene.Frames(1);
                Show("recycle", "server got " + scene.server.Received.Last() + "; items left " + panel.itemTransform.GetComponentsInChildren<RecycleVcoinItem>().Count(c => c.GetInterItem() != null));
                scene.menu.Close();
                scene.Frames(2);
                Show("recycle", "closed, back to " + scene.menu.titleLbl.text);

                // One more frame lets RenderQueueBySprite assign queues; the inactive second
                // effect is printed too.
                scene.Frames(1);
                Show("render queue", string.Join(", ", scene.effects.Select(r => r.name + " " + r.sharedMaterial.renderQueue)));

                Show("settings", "server " + config.serverIP + ":" + config.serverPort + ", resources " + config.serverRes);
            }
        }
    }
}
