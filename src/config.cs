/*
 * Global static settings for local and remote asset paths, texture format, server endpoints and
 * flags, shared by any code through class-level fields.
 */
using UnityEngine;
using System.Security.Cryptography;
using AFEngine;
using AF.Net;
using AF.Async;
public class config {

    public static string APP_Path = string.Empty;
    public static string ASSERT_PATH = string.Empty;


    public static TextureFormat TextureFormatMode = TextureFormat.ATC_RGBA8;

    public static string assetkey = string.Empty;

    public static string AF_PATH = "/android/";
    // Static initializers run in declaration order, so serverRes must stay declared above.
    public static string serverRes = "http://assets.example/game/";
    /// <summary>
    /// Computed once when the class initializes, so later changes to serverRes do not update
    /// PlatAsset.
    /// </summary>
    public static string PlatAsset = serverRes + "data/android/";

    public static string PHPIP = "game.example";

    public static bool SongShen = false;
    public static bool NeedDecode = true;//是否加密了

    public static string server = "http://192.168.1.28:5506/index.php/client/login";
    public static int serverPort = 7872;
    public static string serverIP = "192.168.1.28";
    public static string serverkey = "123";
    /// <summary>
    /// Also fixed at initialization from AF_PATH, giving "data/map/android/"; reassigning AF_PATH
    /// afterwards leaves this unchanged.
    /// </summary>
    public static string INTER_ASSET_PATH = "data/map" + AF_PATH;
    public static string VDM_PATH = "data/vdm/";
}
