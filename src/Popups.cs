using System.Collections.Generic;
using UnityEngine;
using InterMsg;

/// <summary>
/// The guide: a frame around a target with a text; a click on the frame hides the guide and calls
/// the method on the receiver with its parameter (a step may show the next guide).
/// </summary>
public class GuideTip : MonoBehaviour
{
    public UISprite frame;
    public UILabel tipLabel;
    [HideInInspector] public XmlDataParse _XmlDataParse;

    private GameObject receiver;
    private string method;
    private object param;

    void Awake()
    {
        UIEventListener.Get(frame.gameObject).onClick = OnFrameClick;
    }

    /// <summary>
    /// frameName, w and h give the frame's art and size; the arrow direction, depth, arrow style
    /// and mask flag are for the art.
    /// </summary>
    public void ShowGuide(Transform target, string frameName, int w, int h, int dir, GameObject receiver, string method, object param, string text, int depth, int style, bool mask)
    {
        gameObject.SetActive(true);
        frame.spriteName = frameName;
        frame.width = w;
        frame.height = h;
        frame.transform.position = target.position;
        tipLabel.text = text;
        this.receiver = receiver;
        this.method = method;
        this.param = param;
    }

    private void OnFrameClick(GameObject go)
    {
        gameObject.SetActive(false);
        if (receiver != null)
        {
            receiver.SendMessage(method, param);
        }
    }

    // destroy: the guide is done with, and the next one is made anew.
    public void CloseGuide(bool destroy)
    {
        gameObject.SetActive(false);
        if (destroy)
        {
            Destroy(gameObject);
        }
    }
}

/// <summary>
/// A question with OK and cancel; each calls its delegate, if any, and hides the window.
/// </summary>
public class ConfirmWindow : MonoBehaviour
{
    public delegate void OKorCancle(bool result);

    public UILabel titleLabel;
    public UILabel contentLabel;
    public UILabel mEnterTitleLabel;
    public UILabel cancelLabel;

    private OKorCancle onOK;
    private OKorCancle onCancel;

    // The last two arguments are not used by this window.
    public void Init(string text, OKorCancle ok, OKorCancle cancel, string title, string okText, string cancelText, string reserve1, string reserve2)
    {
        contentLabel.text = text;
        titleLabel.text = title;
        mEnterTitleLabel.text = okText;
        cancelLabel.text = cancelText;
        onOK = ok;
        onCancel = cancel;
        gameObject.SetActive(true);
    }

    public void PressOK()
    {
        gameObject.SetActive(false);
        if (onOK != null)
        {
            onOK(true);
        }
    }

    public void PressCancel()
    {
        gameObject.SetActive(false);
        if (onCancel != null)
        {
            onCancel(false);
        }
    }
}

/// <summary>
/// Shows an item's tooltip sections, one after another.
/// </summary>
public class ItemTipPanel : MonoBehaviour
{
    public UILabel tipLabel;
    // What the tip is shown for (such as a selection frame), set by the caller.
    [HideInInspector] public GameObject mTargetTip;

    /// <summary>
    /// The tooltip of item, or of typeID alone when item is null, with the sell price when
    /// sellPrice is set. title is written above it when given; the last flag is not used here.
    /// </summary>
    public void Init(InterItem item, int typeID, string title, bool sellPrice, bool fromBag)
    {
        string text = title;
        foreach (string part in Global.mInterClient.MakeItemTip(item, typeID, sellPrice).Values)
        {
            if (part.Length > 0)
            {
                text += text.Length > 0 ? "<br>" + part : part;
            }
        }
        tipLabel.text = text;
        gameObject.SetActive(true);
    }
}
