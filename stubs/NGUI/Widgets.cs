// A small replacement for NGUI (not NGUI): the widgets and members that the scripts call, doing
// their work in the stand-in engine.
using System;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Pivot pivot = Pivot.Center;
    public Color color = Color.white;
    public float alpha = 1f;
    public int height = 100;
    [SerializeField] protected int mWidth = 100;
    // Set by the panel that draws this widget; none until that panel has drawn.
    [NonSerialized] public UIDrawCall drawCall;

    public virtual int width { get { return mWidth; } set { mWidth = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;
    public int spacingX;

    /// <summary>
    /// A full-width character is fontSize wide and any other half that, with spacingX between
    /// characters; each line is fontSize high.
    /// </summary>
    public Vector2 printedSize
    {
        get
        {
            string[] lines = text.Split('\n');
            float w = lines.Max(l => l.Sum(c => c > 0x2E80 ? fontSize : fontSize / 2f) + Math.Max(0, l.Length - 1) * spacingX);
            return new Vector2(w, lines.Length * fontSize);
        }
    }

    // The label grows with its text, never narrower than what it prints.
    public override int width { get { return Math.Max(mWidth, (int)printedSize.x); } set { mWidth = value; } }
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
    public string spriteName = "";
    public UIAtlas atlas;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIDrawCall
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

    public int renderQueue;
}

/// <summary>
/// Draws the widgets below it (those with no nearer panel) in one draw call whose render queue
/// follows the panel's depth.
/// </summary>
public class UIPanel : MonoBehaviour
{
    public int depth;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;
    [NonSerialized] private UIDrawCall mDrawCall;

    void Update()
    {
        if (mDrawCall == null) mDrawCall = new UIDrawCall();
        mDrawCall.renderQueue = 3000 + depth;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            Transform t = w.transform;
            while (t.GetComponent<UIPanel>() == null) t = t.parent;
            if (t == transform) w.drawCall = mDrawCall;
        }
    }
}

public class UIScrollBar : MonoBehaviour
{
    public float value;
    public float barSize = 1f;
    public bool Karl_IsChange;
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

    public Movement movement = Movement.Horizontal;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public UIScrollBar verticalScrollBar;
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}

/// <summary>
/// Lays its active children out in one row, cellWidth apart, in child order.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(i * cellWidth, 0, child.localPosition.z);
            i++;
        }
    }
}

public class UIToggle : MonoBehaviour
{
    public bool value;

    void OnClick()
    {
        value = !value;
    }
}

public class UICamera : MonoBehaviour
{
    public static Camera mainCamera;

    /// <summary>
    /// Sends an event (such as "OnClick") to an object, as a touch on it would.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>
/// Sends functionName to target on a click: how a prefab's button names what it calls.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (target != null) target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
