using UnityEngine;
using InterMsg;
using AF.Async;

/// <summary>
/// The client's shared objects, set by UIMsgReceive when the UI root wakes.
/// </summary>
public class Global
{
    public static InterClient mInterClient;
    public static UIMsgReceive uiMsgReceive;
    // The UI root: it takes the "uiToui" messages.
    public static GameObject mUIReceive;
    public static NetLoad netload;

    // The engine here has no audio, so the sound is only logged.
    public static void OpenCloseSound()
    {
        Debug.Log("sound: open/close");
    }

    public static void Alert(string text)
    {
        Debug.LogWarning("Alert: " + text);
    }

    /// <summary>
    /// An image from PNG bytes, or null when the bytes are no image.
    /// </summary>
    public static Texture2D byte2texture(byte[] bytes)
    {
        Texture2D texture = new Texture2D(2, 2, config.TextureFormatMode, false);
        return texture.LoadImage(bytes) ? texture : null;
    }
}
