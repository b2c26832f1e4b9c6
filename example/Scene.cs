/*
 * Builds in code the UI objects the client expects and wires each component's fields. Config is
 * pointed at the local server before any of these objects exist. Templates live under an inactive
 * "Prefabs" object, so they never run. Each one is either registered with Resources under the path
 * that the client loads, or assigned to the prefab field that clones it. Frames and RunUntil
 * advance Host by 0.1 s per frame, and Click delivers OnClick through UICamera.Notify. Dispose
 * closes an open window, destroys the UI root and then stops the server.
 */
using System;
using System.Threading;
using GameServer;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host's part: the objects that the game's scene and prefabs hold, wired as the editor
    /// wires them, with blank art; config pointed at the stand-in server.
    /// </summary>
    public class Scene : IDisposable
    {
        /// <summary>
        /// Created as a field initializer, so its Port and ResUrl can already be read when the
        /// constructor sets config.
        /// </summary>
        public readonly StandInServer server = new StandInServer();
        public readonly GameObject root;
        public readonly UIMsgReceive ui;
        public readonly AfWindow window;
        public readonly AfMenuController menu;
        public readonly AfSubMenu subMenu;
        public readonly DeadGift gift;
        public readonly RechargeActivity recharge;
        public readonly RechargeActivityButton rechargeButton;
        public readonly RechargeRow rechargeRow;
        public readonly RenderQueueBySprite renderQueue;
        /// <summary>
        /// Two renderers under one holder, the second left inactive, both given their own material
        /// so their queues can differ.
        /// </summary>
        public readonly Renderer[] effects;
        /// <summary>
        /// Inactive parent of every template; children added under it stay inactive in the
        /// hierarchy until cloned elsewhere.
        /// </summary>
        private readonly GameObject prefabs;

        public Scene()
        {
            // Config is set first, before any component below is created.
            config.serverIP = "127.0.0.1";
            config.serverPort = server.Port;
            config.serverRes = server.ResUrl;
            Host.Reset();
            prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            UICamera.mainCamera = new GameObject("Camera").AddComponent<Camera>();

            root = new GameObject("UIRoot");
            ui = root.AddComponent<UIMsgReceive>();
            ui.SelectedEffect = Prefab<UIAtlas>("SelectedAtlas");
            ui.Res_ItemEffect = Prefab<UIAtlas>("EffectAtlas");
            ui.itemTipPanel = Add<ItemTipPanel>("ItemTip", root);
            ui.itemTipPanel.tipLabel = Add<UILabel>("Text", ui.itemTipPanel.gameObject);
            ui.itemTipPanel.gameObject.SetActive(false);
            ui.confirmWindow = MakeConfirm(root);
            ui.GuidePanel = MakeGuide(root);
            // The guide tip is built twice: one live copy under the root and one template
            // registered at GuideTips/GuideTips.
            Resources.Register("GuideTips/GuideTips", MakeGuide(prefabs).gameObject);
            ui.littleMap = Add<LittleMap>("MallButton", root);
            ui.littleMap.MallButton = ui.littleMap.transform;

            window = Add<AfWindow>("FullShield", root);
            ui.fullShiledMgr = window;
            menu = MakeFrame(window);
            window.menuController = menu;
            subMenu = Add<AfSubMenu>("SubMenu", window.gameObject);
            subMenu.itemsParent = Node("Tabs", subMenu.gameObject).transform;
            subMenu.afFullShiled = window;
            window.subMenu = subMenu;
            UISprite tab = Prefab<UISprite>("Tab");
            // The collider and the Label child are what tab clones carry; Program reads each tab's
            // labels and sprite name and clicks the sprite.
            tab.gameObject.AddComponent<BoxCollider>();
            Add<UILabel>("Label", tab.gameObject);
            subMenu.itemPref = tab.gameObject;
            window.afContent = Add<AfContent>("Content", window.gameObject);
            // Each name becomes a loadable page at AfPage/<name>; AfContent.Show loads it by that
            // path and calls Init with the window's parameter.
            foreach (string page in new[] { "属性", "技能", "背包", "宝藏", "符文", "符文商店" })
            {
                Resources.Register("AfPage/" + page, Prefab<CustomBehavior>(page).gameObject);
            }
            Resources.Register("AfPage/商城", Prefab<Mall>("商城").gameObject);
            Resources.Register("AfPage/装备回收", MakeRecyclePage().gameObject);
            // The window starts hidden; AfWindow.Open activates it.
            window.gameObject.SetActive(false);

            gift = MakeGift(root);
            recharge = Add<RechargeActivity>("RechargeActivity", root);
            rechargeButton = MakeRechargeButton();
            rechargeRow = MakeRechargeRow();

            GameObject effectPanel = Node("EffectPanel", root);
            effectPanel.AddComponent<UIPanel>().depth = 5;
            GameObject holder = Node("Effect", effectPanel);
            UISprite center = Add<UISprite>("Center", holder);
            effects = new[] { Add<Renderer>("Fx1", holder), Add<Renderer>("Fx2", holder) };
            foreach (Renderer r in effects)
            {
                // Each renderer gets a fresh material so setting one queue does not change the
                // other.
                r.sharedMaterial = new Material();
            }
            effects[1].gameObject.SetActive(false);
            renderQueue = holder.AddComponent<RenderQueueBySprite>();
            // The center sprite is set after the component is added, so the first frame that
            // updates it sees it.
            renderQueue.centerSprite = center;
        }

        /// <summary>
        /// Setting the transform's parent attaches the new object to its parent.
        /// </summary>
        public static GameObject Node(string name, GameObject parent)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        public static T Add<T>(string name, GameObject parent) where T : Component
        {
            return Node(name, parent).AddComponent<T>();
        }

        /// <summary>
        /// Templates go under the inactive prefabs object, so none of them wakes until it is
        /// cloned.
        /// </summary>
        private T Prefab<T>(string name) where T : Component
        {
            return Add<T>(name, prefabs);
        }

        /// <summary>
        /// A click on the returned object sends function to target through UIButtonMessage, which
        /// is how buttons reach window methods here.
        /// </summary>
        private static GameObject Button(string name, GameObject parent, GameObject target, string function)
        {
            GameObject button = Node(name, parent);
            UIButtonMessage message = button.AddComponent<UIButtonMessage>();
            message.target = target;
            message.functionName = function;
            return button;
        }

        /// <summary>
        /// The window starts inactive, and its OK and Cancel buttons send PressOK and PressCancel
        /// to the window itself.
        /// </summary>
        private ConfirmWindow MakeConfirm(GameObject parent)
        {
            GameObject go = Node("Confirm", parent);
            go.SetActive(false);
            ConfirmWindow confirm = go.AddComponent<ConfirmWindow>();
            confirm.titleLabel = Add<UILabel>("Title", go);
            confirm.contentLabel = Add<UILabel>("Text", go);
            confirm.mEnterTitleLabel = Button("OK", go, go, "PressOK").AddComponent<UILabel>();
            confirm.cancelLabel = Button("Cancel", go, go, "PressCancel").AddComponent<UILabel>();
            return confirm;
        }

        private GuideTip MakeGuide(GameObject parent)
        {
            GameObject go = Node("Guide", parent);
            go.SetActive(false);
            GuideTip guide = go.AddComponent<GuideTip>();
            guide.frame = Add<UISprite>("Frame", go);
            guide.tipLabel = Add<UILabel>("Text", go);
            return guide;
        }

        private AfMenuController MakeFrame(AfWindow window)
        {
            AfMenuController frame = Add<AfMenuController>("Frame", window.gameObject);
            GameObject f = frame.gameObject;
            frame.afFullShield = window;
            frame.leftTop = Node("LeftTop", f);
            frame.rightTop = Node("RightTop", f);
            frame.leftDown = Node("LeftDown", f);
            frame.rightDown = Node("RightDown", f);
            frame.top = Add<UISprite>("Top", f);
            frame.down = Add<UISprite>("Down", f);
            frame.right = Add<UISprite>("Right", f);
            frame.left = Add<UISprite>("Left", f);
            frame.top2 = Add<UISprite>("Top2", f);
            frame.hengfuLeft = Add<UISprite>("HengfuLeft", f);
            frame.hengfuRight = Add<UISprite>("HengfuRight", f);
            frame.di = Add<UISprite>("Di", f);
            // The close button sends Close to the frame, the call Program also makes directly
            // through menu.Close.
            frame.closeBtn = Button("CloseBtn", f, f, "Close");
            frame.huawen2Left = Node("Huawen2Left", f);
            frame.huawen2Right = Node("Huawen2Right", f);
            frame.titleLbl = Add<UILabel>("Title", f);
            frame.items = Node("Items", f);
            frame.listBorader = Add<UISprite>("ListBorder", f).gameObject;
            frame.ScrollBar = Add<UIScrollBar>("ScrollBar", f);
            frame.ScrollPref = Prefab<UIScrollBar>("VerticalScrollBar").gameObject;
            // Menu button template: the sprite and Label child are what Program reads from each
            // clone.
            MenuInfo button = Prefab<MenuInfo>("MenuButton");
            button.gameObject.AddComponent<UISprite>();
            button.label = Add<UILabel>("Label", button.gameObject);
            frame.itemPref = button.gameObject;
            return frame;
        }

        private RecycleVcoinPanel MakeRecyclePage()
        {
            RecycleVcoinPanel page = Prefab<RecycleVcoinPanel>("装备回收");
            GameObject p = page.gameObject;
            page.itemTransform = Node("Grid", p).transform;
            page.allToggle = Add<UIToggle>("All", p);
            // The toggle also carries a UIButtonMessage, so a click sends OnAllToggle to the page.
            UIButtonMessage all = page.allToggle.gameObject.AddComponent<UIButtonMessage>();
            all.target = p;
            all.functionName = "OnAllToggle";
            page.breakDownBtnTran = Button("Recycle", p, p, "OnRecycleVcoinClick").transform;
            page.slider = Add<UIScrollBar>("Slider", p);
            page.vcoinLbl = Add<UILabel>("Vcoin", p);
            RecycleVcoinItem cell = Prefab<RecycleVcoinItem>("RecycleCell");
            GameObject c = cell.gameObject;
            cell.icon = Add<UITexture>("Icon", c);
            cell.countLabel = Add<UILabel>("Count", c);
            cell.gray = Node("Gray", c);
            cell.toggle = Add<UIToggle>("Check", c);
            // Each recycle cell sends OnItemClick to itself when clicked.
            UIButtonMessage click = c.AddComponent<UIButtonMessage>();
            click.target = c;
            click.functionName = "OnItemClick";
            page.itemPrefab = cell;
            return page;
        }

        private DeadGift MakeGift(GameObject parent)
        {
            DeadGift popup = Add<DeadGift>("DeadGift", parent);
            GameObject g = popup.gameObject;
            popup.Content = Add<UILabel>("Content", g);
            popup.mGrid = Add<UIGrid>("Grid", g);
            popup.ItemTran = popup.mGrid.transform;
            popup.SelectedEffect = Add<UISprite>("Selected", popup.mGrid.gameObject);
            popup.mButton = Button("Claim", g, g, "ButtonClick").transform;
            SevenDayItem cell = Prefab<SevenDayItem>("GiftCell");
            cell.Num = Add<UILabel>("Num", cell.gameObject);
            cell.ItemEffect = Add<UISprite>("Effect", cell.gameObject);
            cell.ItemTex = Add<UITexture>("Icon", cell.gameObject);
            popup.ItemPrefab = cell.gameObject;
            return popup;
        }

        private RechargeActivityButton MakeRechargeButton()
        {
            RechargeActivityButton button = Prefab<RechargeActivityButton>("RechargeButton");
            button.panel = button.gameObject.AddComponent<UIPanel>();
            button.panel.baseClipRegion = new Vector4(0, 0, 300, 60);
            button.spriteBg = Add<UISprite>("Bg", button.gameObject);
            button.spriteBg.gameObject.AddComponent<UIDragScrollView>();
            button.labelName = Add<UILabel>("Name", button.gameObject);
            button.labelName.fontSize = 32;
            return button;
        }

        private RechargeRow MakeRechargeRow()
        {
            RechargeRow row = Prefab<RechargeRow>("RechargeRow");
            row.labelText = Add<UILabel>("Text", row.gameObject);
            row.itemPanel = Node("Items", row.gameObject).transform;
            RechargeItem item = Prefab<RechargeItem>("RechargeItem");
            item.icon = Add<UITexture>("Icon", item.gameObject);
            item.countLabel = Add<UILabel>("Count", item.gameObject);
            item.dragView = item.gameObject.AddComponent<UIDragScrollView>();
            row.itemResource = item;
            return row;
        }

        /// <summary>
        /// Sends OnClick with no argument to the component's object, the message that
        /// UIButtonMessage and the clicked components answer.
        /// </summary>
        public static void Click(Component c)
        {
            UICamera.Notify(c.gameObject, "OnClick", null);
        }

        /// <summary>
        /// Each frame advances 0.1 s of game time, so 20 frames make 2 s.
        /// </summary>
        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Host.Frame(0.1f);
            }
        }

        /// <summary>
        /// Runs frames until done holds (the server answers on its own thread), for at most 5 s.
        /// </summary>
        public bool RunUntil(Func<bool> done)
        {
            // Each loop runs one 0.1 s frame and then sleeps 10 ms so the server's thread can
            // progress; after 500 tries the wait ends. The final done() result is returned whether
            // or not the condition was met.
            for (int i = 0; i < 500 && !done(); i++)
            {
                Host.Frame(0.1f);
                Thread.Sleep(10);
            }
            return done();
        }

        public void Dispose()
        {
            // An open window is closed and given a frame first, so its pages are cleared before
            // the root goes.
            if (window.gameObject.activeSelf)
            {
                menu.Close();
                Host.Frame(0.1f);
            }
            UnityEngine.Object.Destroy(root);
            // The frame lets the destroy take effect before the server stops.
            Host.Frame(0.1f);
            server.Dispose();
        }
    }
}
