using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using AF.Async;

/// <summary>
/// On the UI root. It registers itself in Global, creates the InterClient and the loader, connects
/// to the server that config names, and routes the "uiToui" messages to the full-screen window.
/// </summary>
public class UIMsgReceive : MonoBehaviour
{
    public static bool ShowJHM = false;

    public bool IsOpenFW = true;
    // Function name -> character level that opens it.
    public Dictionary<string, int> FunctionLevel = new Dictionary<string, int>();
    public HotKey mHotKey = new HotKey();
    public GameCameraEffect GameCameraEffect = new GameCameraEffect();
    public GuideTip GuidePanel;
    public AfWindow fullShiledMgr;
    public LittleMap littleMap;
    public ItemTipPanel itemTipPanel;
    public ConfirmWindow confirmWindow;
    public XmlDataParse _xmlDataParse = new XmlDataParse();
    public float SelectedEffectTime = 0.2f;
    public UIAtlas SelectedEffect;
    public UIAtlas Res_ItemEffect;

    private Queue<InterSource.Msgparam> messages = new Queue<InterSource.Msgparam>();

    void Awake()
    {
        Global.uiMsgReceive = this;
        Global.mUIReceive = gameObject;
        Global.mInterClient = new InterClient();
        Global.netload = gameObject.AddComponent<NetLoad>();
        DisplayMap.mTarget = Global.mInterClient.mMainCharacter;
    }

    void Start()
    {
        Global.mInterClient.Connect(config.serverIP, config.serverPort);
    }

    void Update()
    {
        AFEngine.MsgDispatch.DispatchPosted();
        while (messages.Count > 0)
        {
            Handle(messages.Dequeue());
        }
    }

    void OnDestroy()
    {
        Global.mInterClient.Close();
    }

    /// <summary>
    /// Messages are handled in order in the next frame, so a window that asks for another one as
    /// it closes is closed before the other opens.
    /// </summary>
    public void uiToui(InterSource.Msgparam msg)
    {
        messages.Enqueue(msg);
    }

    /// <summary>
    /// Type 1 opens (direction 0) the window that a FullShieldWindowMsg names, or closes it
    /// (direction 1); type 7 hands a FullShieldUpdateMsg to the open window.
    /// </summary>
    private void Handle(InterSource.Msgparam msg)
    {
        if (msg.msgType == 1 && msg.msgDirection == 0)
        {
            fullShiledMgr.Open((FullShieldWindowMsg)msg.param);
        }
        else if (msg.msgType == 1)
        {
            fullShiledMgr.menuController.Close();
        }
        else if (msg.msgType == 7)
        {
            fullShiledMgr.UpdateWindow((FullShieldUpdateMsg)msg.param);
        }
    }
}

public class HotKey
{
    // Whether the keyboard shortcuts may open windows.
    public bool OpenHotkey;
}

public class GameCameraEffect
{
    public bool showLoading;
}

public class XmlDataParse
{
}

public class DisplayMap
{
    // The character the map follows.
    public static CharObjInfo mTarget;
}

/// <summary>
/// On the mini map's mall button.
/// </summary>
public class LittleMap : MonoBehaviour
{
    public Transform MallButton;

    // The guide's callback: opens the mall, handing it the guide.
    void GuideMall(object param)
    {
        Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(1, 0, new FullShieldWindowMsg("商城", null, param)));
    }
}
