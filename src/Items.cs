using System;
using System.Collections;
using UnityEngine;
using InterMsg;

/// <summary>
/// A cell of the gift popup: a click on it sends Selected_Click(cell) to its owner. The glow shows,
/// in EffectColor (hex RGB), while OpenEffect is set.
/// </summary>
public class SevenDayItem : MonoBehaviour
{
    public UILabel Num;
    public UISprite ItemEffect;
    public UITexture ItemTex;
    [HideInInspector] public int TypeID;
    [HideInInspector] public bool OpenEffect;
    [HideInInspector] public bool StartLoading;
    [HideInInspector] public string EffectColor = string.Empty;

    private GameObject owner;

    public void init(GameObject owner)
    {
        this.owner = owner;
        UIEventListener.Get(gameObject).onClick = OnCellClick;
    }

    private void OnCellClick(GameObject go)
    {
        owner.SendMessage("Selected_Click", gameObject);
    }

    void Update()
    {
        ItemEffect.gameObject.SetActive(OpenEffect);
        if (OpenEffect)
        {
            int rgb = Convert.ToInt32(EffectColor, 16);
            ItemEffect.color = new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f);
        }
    }
}

public class EquipUtil
{
    // Glow colours (hex RGB) by quality; qualities 0 and 1, and unknown ones, have no glow.
    private static readonly string[] effectColors = { "", "", "00ff00", "0096ff", "c800ff", "ff8c00" };

    public static string GetEffectColor(int quality)
    {
        return quality >= 0 && quality < effectColors.Length ? effectColors[quality] : "";
    }

    public static bool CheckHasStone(InterItem item)
    {
        return item.mStone1 > 0 || item.mStone2 > 0 || item.mStone3 > 0 || item.mStone4 > 0;
    }
}

/// <summary>
/// A reward cell: the count, and the item's icon once its definition is known (asked of the server
/// while it is missing).
/// </summary>
public class RewardItem : MonoBehaviour
{
    public UITexture icon;
    public UILabel countLabel;

    public void AutoSetData(int typeID, string countText, InterItem item)
    {
        countLabel.text = countText;
        StartCoroutine(LoadIcon(typeID));
    }

    private IEnumerator LoadIcon(int typeID)
    {
        InterItemDef def = null;
        while (true)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                Global.mInterClient.mItemDesp2.TryGetValue(typeID, out def);
            }
            if (def != null)
            {
                break;
            }
            Global.mInterClient.GetItemDesp(typeID, string.Empty);
            yield return new WaitForSeconds(0.5f);
        }
        Global.netload.LoadData("data/i/" + ToolsID2String.tran(def.mIconID) + ".png", new AFEngine.LoadCallback(LoadDone), null, false);
    }

    private void LoadDone(object retValue, object param)
    {
        Texture2D texture = retValue == null ? null : Global.byte2texture((byte[])retValue);
        if (texture != null)
        {
            icon.mainTexture = texture;
        }
    }

    public void setEmpty()
    {
        countLabel.text = string.Empty;
        icon.mainTexture = null;
    }
}

/// <summary>
/// The recharge-activity list.
/// </summary>
public class RechargeActivity : MonoBehaviour
{
    // Lights the button of btnId and darkens the others.
    public void OnButtonClick(int btnId)
    {
        foreach (RechargeActivityButton button in GetComponentsInChildren<RechargeActivityButton>(true))
        {
            button.SetButtonLight(button.GetId() == btnId);
        }
    }
}
