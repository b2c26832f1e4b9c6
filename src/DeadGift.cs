/*
 * Shows a reward popup built from a colon-separated message. The first field becomes the text. The
 * second is a list of "<id>x<count>" entries, merged by id and turned into item cells. An optional
 * third field can start a tutorial step that points at the claim button. Each cell's icon comes
 * from a coroutine that polls every half second until the item description is in
 * Global.mInterClient.mItemDesp2, then requests the icon bytes, which LoadDone applies.
 * Selected_Click moves an animated highlight onto a cell and opens its tooltip; ButtonClick sends
 * a server script call and destroys the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using InterMsg;

public class DeadGift : MonoBehaviour {
    public UISprite SelectedEffect;
    public UILabel Content;
    public GameObject ItemPrefab;
    public Transform ItemTran;
    public Transform mButton;
    public UIGrid mGrid;

    /// <summary>
    /// Frame counter for the highlight animation. It cycles 1 to 4, so SelectEffect sets sprite
    /// names "0001" through "0004".
    /// </summary>
    int SelectedState = 1;
    /// <summary>
    /// Holds the third message field when it contains the guide marker. When it is non-empty,
    /// ButtonClick chains the next guide step before closing.
    /// </summary>
    string hasGuide = string.Empty;

    void Start() {
        SelectedEffect.gameObject.SetActive(false);
        // Ticks run at the shared SelectedEffectTime interval but change nothing until SetData
        // assigns the atlas.
        this.InvokeRepeating("SelectEffect", 0, Global.uiMsgReceive.SelectedEffectTime);
    }

    void SelectEffect() {
        if (SelectedEffect.atlas != null) {
            SelectedEffect.spriteName = "000" + SelectedState.ToString();
            SelectedState++;
            if (SelectedState > 4) {
                SelectedState = 1;
            }
        }
    }

    /// <summary>
    /// msg must contain at least one ':', because the second field is read unconditionally.
    /// Example: "text:101x2,205x1,101x3" yields id 101 with count 5 and id 205 with count 1.
    /// </summary>
    public void SetData(string msg) {
        ClearItem();
        SelectedEffect.atlas = Global.uiMsgReceive.SelectedEffect;
        Content.text = msg.Split(':')[0];
        string infos = msg.Split(':')[1];
        Dictionary<int, int> itemList = new Dictionary<int, int>();
        // Without a comma the whole field is one entry and must contain an 'x'. With commas, empty
        // entries and entries without 'x' are skipped. Unparsable numbers stay 0 because the
        // TryParse results are ignored.
        if (infos.Contains(",")) {
            string[] itemInfos = infos.Split(',');
            for (int j = 0; j < itemInfos.Length; j++) {
                if (!string.IsNullOrEmpty(itemInfos[j]) && itemInfos[j].Contains("x")) {
                    int id = 0;
                    int count = 0;
                    int.TryParse(itemInfos[j].Split('x')[0], out id);
                    int.TryParse(itemInfos[j].Split('x')[1], out count);
                    if (!itemList.ContainsKey(id)) {
                        itemList.Add(id, count);
                    } else {
                        // A repeated id is summed into one cell rather than shown twice.
                        itemList[id] += count;
                    }
                }
            }
        } else {
            int id = 0;
            int count = 0;
            int.TryParse(infos.Split('x')[0], out id);
            int.TryParse(infos.Split('x')[1], out count);
            itemList.Add(id, count);
        }

        if (itemList != null && itemList.Count > 0 && ItemPrefab != null) {
            foreach (int typeid in itemList.Keys) {
                GameObject obj = GameObject.Instantiate(ItemPrefab) as GameObject;
                obj.transform.parent = ItemTran;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                SevenDayItem item = obj.GetComponent<SevenDayItem>();
                item.init(this.gameObject);
                obj.name = typeid.ToString();
                item.TypeID = typeid;
                item.Num.text = itemList[typeid].ToString();
                StartCoroutine(SetTexture(item, 0f));
            }
            // Fewer than four rewards get wider 180 cells; four or more get 120.
            if (itemList.Count < 4) {
                mGrid.cellWidth = 180;
            } else {
                mGrid.cellWidth = 120;
            }
            // Delayed because Destroy in ClearItem only takes effect at the end of the frame, so
            // repositioning now would still count the old cells.
            this.Invoke("Reposition", 0.1f);
        }

        if (msg.Split(':').Length > 2 && msg.Split(':')[2].Contains("local_guide_buycom")) {
            hasGuide = msg.Split(':')[2];
            // The guide panel is created once and cached on Global.uiMsgReceive, so later popups
            // reuse it.
            if (Global.uiMsgReceive.GuidePanel == null) {
                GameObject guide = Resources.Load("GuideTips/GuideTips", typeof(GameObject)) as GameObject;
                GameObject guidePanel = GameObject.Instantiate(guide) as GameObject;
                guidePanel.transform.parent = Global.uiMsgReceive.fullShiledMgr.transform;
                guidePanel.transform.localScale = new Vector3(UICamera.mainCamera.orthographicSize, UICamera.mainCamera.orthographicSize, 1);
                guidePanel.transform.localPosition = Vector3.zero;
                Global.uiMsgReceive.GuidePanel = guidePanel.GetComponent<GuideTip>();
                Global.uiMsgReceive.GuidePanel._XmlDataParse = Global.uiMsgReceive._xmlDataParse;
            }
            // Highlights the claim button; the guide calls ButtonClick on this object when tapped.
            Global.uiMsgReceive.GuidePanel.ShowGuide(mButton, "kuang", 220, 110, 2, gameObject, "ButtonClick", null, "点击领取", 102, 3, true);
        }
    }

    //根据ID加载图标
    IEnumerator SetTexture(SevenDayItem mItem, float wait = 0.0f) {
        // The first call waits 0 seconds; retries wait 0.5.
        yield return new WaitForSeconds(wait);
        if (mItem != null) {
            lock (Global.mInterClient.mItemDesp2) {
                // If the description is not cached yet, it is requested and the coroutine retries
                // after half a second. This repeats until the description arrives or the cell is
                // gone.
                if (!Global.mInterClient.mItemDesp2.ContainsKey(mItem.TypeID)) {
                    Global.mInterClient.GetItemDesp(mItem.TypeID, string.Empty);
                    StartCoroutine(SetTexture(mItem, 0.5f));
                } else {
                    mItem.ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
                    mItem.OpenEffect = true;
                    mItem.StartLoading = true;
                    int quality = Global.mInterClient.mItemDesp2[mItem.TypeID].mQuality;
                    mItem.EffectColor = EquipUtil.GetEffectColor(quality);
                    if (mItem.EffectColor.Equals(string.Empty)) {
                        mItem.OpenEffect = false;
                    }
                    string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mItem.TypeID].mIconID);
                    string IconPath = "data/i/" + IconID + ".png";

                    // mItem travels as the callback parameter so LoadDone knows which cell gets
                    // the texture.
                    Global.netload.LoadData(IconPath, new AFEngine.LoadCallback(this.LoadDone), mItem, false);
                }
            }
        }
    }

    /// <summary>
    /// Null data or a failed decode leaves the cell's texture unchanged.
    /// </summary>
    void LoadDone(object retValue, object param) {
        byte[] _data = (byte[])retValue;
        if (_data != null) {
            Texture2D icon = Global.byte2texture(_data);
            if (icon != null) {
                SevenDayItem mItem = (SevenDayItem)param;
                mItem.ItemTex.mainTexture = icon;
                icon = null;
            }
            _data = null;
        }
    }

    void Reposition() {
        mGrid.Reposition();
    }

    void ClearItem() {
        // Children named "Selected" survive; every other child is destroyed at frame end.
        foreach (Transform go in ItemTran) {
            if (go.name != "Selected") {
                Destroy(go.gameObject);
            }
        }
    }

    public void ButtonClick() {
        if (!string.IsNullOrEmpty(hasGuide)) {
            // Passes the stored guide value on to a guide step on the mall button, with GuideMall
            // as its callback.
            Global.uiMsgReceive.GuidePanel.ShowGuide(Global.uiMsgReceive.littleMap.MallButton, "kuang", 80, 80, 1, Global.uiMsgReceive.littleMap.MallButton.gameObject, "GuideMall", hasGuide, "打开商城", 102, 3, true);
        }
        Global.mInterClient.ServerScript("compensation");
        // The popup closes after the server call whether or not a guide is running.
        On_Destroy();
    }

    void Selected_Click(GameObject obj) {
        SevenDayItem info = obj.GetComponent<SevenDayItem>();
        Global.uiMsgReceive.itemTipPanel.Init(null, info.TypeID, string.Empty, true, true);
        Global.uiMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
        // Reparented to the cell's parent and given the cell's scale and position, so the
        // highlight overlays the cell exactly.
        SelectedEffect.gameObject.transform.parent = obj.transform.parent;
        SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
        SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
        SelectedEffect.gameObject.SetActive(true);
    }

    void On_Destroy() {
        Destroy(this.gameObject);
        Resources.UnloadUnusedAssets();
    }

    public void ButtonSound() {
        Global.OpenCloseSound();
    }
}
