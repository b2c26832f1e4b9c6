/*
 * Lists the player's recyclable items in one location (0 bag, 1 storage, 2-4 depots), lets the
 * user select them and sends a recycle request. RecycleVcoin holds the static check: an item
 * qualifies when its description's mDecomposeGet is positive. It also turns absolute slot
 * positions into offsets within the location before calling the server. RecycleVcoinPanel gathers
 * items by position range, filters them and builds a grid of at least forty RecycleVcoinItem
 * cells. Cells adjust the panel's totalRecycleMoney by their mRecyclePrice as their selection
 * changes. The panel rebuilds on item-change message 1024, and an Init value above 4 runs a
 * scripted guide through select, recycle, confirm and close.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

public class RecycleVcoin {

    public static bool CheckCanRecycle(InterItem it) {
        return CheckCanRecycle(it.mTypeID);
    }

    public static bool CheckCanRecycle(int typeID) {
        // Unknown type ids count as not recyclable, so cells built from filtered lists can index
        // mItemDesp2 directly.
        if (Global.mInterClient.mItemDesp2.ContainsKey(typeID)) {
            InterItemDef itemDef = Global.mInterClient.mItemDesp2[typeID];
            int recyclePrice = itemDef.mDecomposeGet;
            return recyclePrice > 0;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Sends the absolute package position, unlike the batch overload, which sends offsets.
    /// </summary>
    public void RecycleVc(InterItem it) {
        //pos为包裹中的真实位置
        Global.mInterClient.DecomposeEquip(it.mPosition, it.mTypeID);
    }

    public void RecycleVc(int bigPosition, List<InterItem> selectedItList) {
        // Offsets keep the order of selectedItList.
        int[] posArr = new int[selectedItList.Count];

        for (int i = 0; i < selectedItList.Count; i++) {
            int position = GetRecycleVcoinPostion(bigPosition, selectedItList[i]);
            posArr[i] = position;
        }

        RecycleVcoinImpl(bigPosition, posArr);
    }

    private void RecycleVcoinImpl(int bigPosition, int[] posArr) {
        //pos为某一个分中的位置
        Global.mInterClient.RecycleEquipment(bigPosition, posArr);
    }

    private int GetRecycleVcoinPostion(int bigPosition, InterItem it) {
        int startPosition = 0;
        //0-背包，1-仓库，2-4宝藏中的有效位置范围
        switch (bigPosition) {
            case 0:
                startPosition = 0;
                break;
            case 1:
                startPosition = 1000;
                break;
            case 2:
                startPosition = 2000;
                break;
            case 3:
                startPosition = 3000;
                break;
            case 4:
                startPosition = 4000;
                break;
        }

        // Removes the location's base of 1000 per location index, so a storage item at 1007
        // becomes 7. An index outside 0 to 4 leaves the position unchanged.
        return it.mPosition - startPosition;
    }
}

#region recycle vcoin item
/// <summary>
/// Grid cell for one item. The toggle mirrors isSelected, and price changes are settled into
/// controller.totalRecycleMoney.
/// </summary>
public class RecycleVcoinItem : RewardItem {
    public RecycleVcoinPanel controller;
    public GameObject gray;
    public UIToggle toggle;

    private InterItem it;
    private bool isSelected;

    public void Init(InterItem it) {
        this.it = it;
        SetData(it.mTypeID);
        RefreshGray();
    }

    public Transform GetGuideTran() {
        return gray.transform;
    }

    public void SetSelected(bool selected) {
        // Empty cells have no item and ignore selection.
        if (it == null) {
            return;
        }

        isSelected = selected;
        RefreshGray();

        // Only selecting adds the price; deselecting here subtracts nothing. Callers therefore
        // reset the total first, as OnAllToggle does, and selecting an already selected cell adds
        // its price again.
        if (selected) {
            SettleVcoinWithSelected();
        }
    }

    public void InitEmpty() {
        // The item stays null, so clicks and selection are ignored for this cell.
        toggle.gameObject.SetActive(false);
        setEmpty();
    }

    public InterItem GetInterItem() {
        return it;
    }

    public bool IsSelected() {
        return isSelected;
    }

    //初始化
    private void SetData(int typeID) {
        // The quantity shown is the item's mZipNum.
        AutoSetData(typeID, it.mZipNum.ToString(), it);
    }

    public void OnItemClick() {
        if (it == null) {
            return;
        }

        // Unlike SetSelected, a click both adds and removes the price and also refreshes the panel
        // label.
        isSelected = !isSelected;
        RefreshGray();

        SettleVcoinWithSelected();
        controller.SetVcoinLbl(controller.totalRecycleMoney);
    }

    private void RefreshGray() {
        toggle.value = isSelected;
    }

    private void SettleVcoinWithSelected() {
        lock (Global.mInterClient.mItemDesp2) {
            // Indexes the description directly. In this panel, cells only get items that passed
            // CheckCanRecycle and therefore have a description.
            int recyclePrice = Global.mInterClient.mItemDesp2[it.mTypeID].mRecyclePrice;
            if (isSelected) {
                controller.totalRecycleMoney += recyclePrice;
            } else {
                controller.totalRecycleMoney -= recyclePrice;
            }
        }
    }
}
#endregion recycle vcoin item

#region Recycle Vcoin Part
public class RecycleVcoinPanel : CustomBehavior {
    public RecycleVcoinItem itemPrefab;
    public Transform itemTransform;
    public UIToggle allToggle;
    public Transform breakDownBtnTran;

    public UIScrollBar slider;
    public UILabel vcoinLbl;

    /// <summary>
    /// Location index 0 to 4. Set by Init and reused by refreshes, recycling and Close.
    /// </summary>
    private int bigPosition;
    private List<RecycleVcoinItem> itemList;
    private UIMsgReceive uiMsgReceive;
    #region guide
    private int guideItemTypeID;
    /// <summary>
    /// The cell the guide points at: the first cell holding guideItemTypeID. isInGuide also stops
    /// OnDestroy from calling Close.
    /// </summary>
    private RecycleVcoinItem targetItem;
    private bool isInGuide;
    #endregion guide
    /// <summary>
    /// Running sum of mRecyclePrice over selected cells, written by the cells themselves.
    /// </summary>
    [HideInInspector]
    public int totalRecycleMoney;

    //0-背包，1-仓库，2-4宝藏中有效的位置范围
    public delegate bool CheckItemPosition(InterItem it);

    #region Init

    public override void Init(object param) {
        // A value above 4 is treated as an item type id for the guide, and the guide always works
        // on the bag.
        bigPosition = (int)param;
        if (bigPosition > 4) {
            //指导窗口，直接设置为背包位置
            bigPosition = 0;
            isInGuide = true;
            this.guideItemTypeID = (int)param;
            Refresh(bigPosition);
            ShowGuide();
        } else {
            Refresh(bigPosition);
        }
    }

    private void ShowGuide() {
        bool isCanShowGuide = false;
        // Finds the first cell holding the guide item. Cells from index 40 on lie below the first
        // four rows of ten, so the scroll bar is moved to the end before Guide1 runs 0.2 seconds
        // later.
        for (int i = 0; i < itemList.Count; i++) {
            RecycleVcoinItem item = itemList[i];
            InterItem it = item.GetInterItem();
            if (it == null) {
                continue;
            }

            if (it.mTypeID == guideItemTypeID) {
                targetItem = item;
                isCanShowGuide = i >= 40 ? true : false;
                break;
            }
        }

        // With no matching item, the guide goes straight to the close step.
        if (targetItem == null) {
            GuideClose();
        } else {
            if (isCanShowGuide) {
                slider.value = 1f;
                this.Invoke("Guide1", 0.2f);
            } else {
                this.Invoke("Guide1", 0.2f);
            }
        }
    }

    private void Guide1() {
        // Each step highlights a target and names the next step as its callback. Guide2 clicks the
        // item and points at recycle. Guide3 opens the confirmation and points at its title label.
        // Guide4 confirms and points at close. Guide5 sends a uiToui message and closes the guide.
        Global.uiMsgReceive.GuidePanel.ShowGuide(this.targetItem.GetGuideTran(), "kuang", 120, 120, 3, this.gameObject, "Guide2", null, "选择物品", 101, 3, true);
    }

    private void Guide2() {
        this.targetItem.OnItemClick();
        Global.uiMsgReceive.GuidePanel.ShowGuide(this.breakDownBtnTran, "kuang", 188, 103, 2, this.gameObject, "Guide3", null, "点击回收", 101, 3, true);
    }

    private void Guide3() {
        OnRecycleVcoinClick();
        // Uses the reference copied in Start, so Start must have run before this step.
        Transform confirmBtnTran = uiMsgReceive.confirmWindow.mEnterTitleLabel.transform;
        Global.uiMsgReceive.GuidePanel.ShowGuide(confirmBtnTran, "kuang", 188, 100, 2, this.gameObject, "Guide4", null, "点击确定", 101, 3, true);
    }

    private void Guide4() {
        uiMsgReceive.confirmWindow.PressOK();
        Global.uiMsgReceive.GuidePanel.ShowGuide(Global.uiMsgReceive.fullShiledMgr.GetCloseTransform(), "yuan", 90, 90, 2, this.gameObject, "Guide5", null, "点击关闭", 99, 0, true);
    }

    private void GuideClose() {
        Global.uiMsgReceive.GuidePanel.ShowGuide(Global.uiMsgReceive.fullShiledMgr.GetCloseTransform(), "yuan", 90, 90, 2, this.gameObject, "Guide5", null, "点击关闭", 99, 0, true);
    }

    private void Guide5() {
        Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(1, 1, null));
        Global.uiMsgReceive.GuidePanel.CloseGuide(true);
    }

    void Start() {
        this.uiMsgReceive = Global.uiMsgReceive;

        slider.value = 0.1f;
        slider.barSize = 0.16f;
        slider.Karl_IsChange = true;
    }


    void OnEnable() {
        // Registration and removal pair with enable and disable, so a disabled panel does not
        // rebuild.
        AFEngine.MsgDispatch.AddListener(1024, ItemChange);
    }

    void OnDisable() {
        AFEngine.MsgDispatch.RemoveListener(1024, ItemChange);
    }

    void OnDestroy() {
        //非指导时才能点击关闭
        if (!isInGuide) {
            Close();
        }
    }
    #endregion Init

    #region Event
    //监听物品变化的消息，防止以下异常出现 1.装备选中，再卖给装备出售商，再回收装备
    private void ItemChange(object param) {
        // param must be a Dictionary<string,int> with a "position" key.
        Dictionary<string, int> infos = param as Dictionary<string, int>;
        int position = infos["position"];
        //捡取新的随机包，不做处理
        if (position == -24) {
            return;
        } else {
            Clear();
            Refresh(bigPosition);
        }
    }

    //刷新
    private void Refresh(int bigPosition) {
        // Order matters: reset the selection state, collect items, filter them, then size the grid
        // from the filtered count so every item gets a cell.
        allToggle.value = false;
        totalRecycleMoney = 0;
        SetVcoinLbl(totalRecycleMoney);
        List<InterItem> itList = GetInterItemList(bigPosition);
        BreakDownFilter(itList);
        itemList = MakeGrid(itList.Count);
        SortItem(itemList);
        SetData(itList, itemList);
    }

    //列表
    private List<InterItem> GetInterItemList(int bigPosition) {
        CheckItemPosition check = null;

        //0-背包，1-仓库，2-4宝藏中有效的位置范围
        switch (bigPosition) {
            case 0:
                check = delegate(InterItem it) { return IsInBag(it); };
                break;
            case 1:
                check = delegate(InterItem it) { return IsInStorage(it); };
                break;
            case 2:
                check = delegate(InterItem it) { return IsInBaoZang1(it); };
                break;
            case 3:
                check = delegate(InterItem it) { return IsInBaoZang2(it); };
                break;
            case 4:
                check = delegate(InterItem it) { return IsInBaoZang3(it); };
                break;
        }

        List<InterItem> itList = new List<InterItem>();
        // The character's item table is enumerated under a lock on itself.
        lock (Global.mInterClient.mMainCharacter.mItems) {
            foreach (KeyValuePair<object, object> kv in Global.mInterClient.mMainCharacter.mItems) {
                InterItem it = kv.Value as InterItem;
                if (check(it)) {
                    itList.Add(it);
                }
            }
        }
        return itList;
    }

    private void BreakDownFilter(List<InterItem> itList) {
        // Walks backwards so RemoveAt does not shift entries that have not been visited yet.
        for (int i = itList.Count - 1; i >= 0; i--) {
            InterItem it = itList[i];
            if (!RecycleVcoin.CheckCanRecycle(it)) {
                itList.RemoveAt(i);
            }
        }
    }

    //创建容器
    private List<RecycleVcoinItem> MakeGrid(int count) {
        int rowCount;
        // Rows are the count divided by 10, rounded up, with a minimum of 4. So 23 items give 40
        // cells, 45 give 50, and 0 gives 40 empty cells.
        if (count % 10 > 0) {
            rowCount = count / 10 + 1;
        } else {
            rowCount = count / 10;
        }
        //列数
        rowCount = rowCount > 4 ? rowCount : 4;
        //列表总数
        int count2 = rowCount * 10;
        List<RecycleVcoinItem> itemList = new List<RecycleVcoinItem>();
        for (int i = 0; i < count2; i++) {
            RecycleVcoinItem item = GameObject.Instantiate(itemPrefab) as RecycleVcoinItem;
            item.transform.parent = itemTransform;
            item.transform.localScale = Vector3.one;
            // Cells report price changes back through controller.
            item.controller = this;
            itemList.Add(item);
        }
        return itemList;
    }

    //排序
    private void SortItem(List<RecycleVcoinItem> itemList) {
        // Column and row counters start at 1, with ten columns per row. Cell 0 sits at (-521,
        // 165), and cell 10 starts the next row at (-521, 65).
        int x_i = 1, y_i = 1;

        for (int i = 0; i < itemList.Count; i++) {
            RecycleVcoinItem item = itemList[i];
            item.transform.localPosition = new Vector3(-625 + 104 * x_i, +265 - 100 * y_i, 0);

            x_i++;
            if (x_i == 11) {
                x_i = 1;
                y_i++;
            }
        }
    }

    //设置数据
    private void SetData(List<InterItem> itList, List<RecycleVcoinItem> itemList) {
        for (int i = 0; i < itList.Count; i++) {
            InterItem it = itList[i];
            RecycleVcoinItem item = itemList[i];
            item.Init(it);
        }

        // Cells beyond the item count are set empty.
        for (int i = itList.Count; i < itemList.Count; i++) {
            RecycleVcoinItem item = itemList[i];
            item.InitEmpty();
        }
    }

    private void Clear() {
        // Destroy only takes effect at frame end, so the list is emptied now to keep later loops
        // off the old cells.
        foreach (RecycleVcoinItem item in itemList) {
            Destroy(item.gameObject);
        }
        itemList.Clear();
    }

    private void Close() {
        //当为背包、仓库、宝藏1-4时，打开对应材料获得面板
        switch (bigPosition) {
            // Bag and storage reopen the same window, differing only in the mode value. Depots 2
            // to 4 each send a window message followed by an update message naming Depot_One,
            // Depot_Two or Depot_Three.
            case 0:
                Dictionary<string, string> param0 = new Dictionary<string, string>();
                param0["mode"] = "背包";
                FullShieldWindowMsg msg0 = new FullShieldWindowMsg("角色", "背包", param0);
                InterSource.Msgparam info0 = new InterSource.Msgparam();
                info0.param = msg0;
                info0.msgDirection = 0;
                info0.msgType = 1;
                Global.mUIReceive.SendMessage("uiToui", info0);
                break;
            case 1:
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["mode"] = "仓库";
                FullShieldWindowMsg msg = new FullShieldWindowMsg("角色", "背包", param);
                InterSource.Msgparam info = new InterSource.Msgparam();
                info.param = msg;
                info.msgDirection = 0;
                info.msgType = 1;
                Global.mUIReceive.SendMessage("uiToui", info);
                break;
            case 2:
                FullShieldWindowMsg msg2 = new FullShieldWindowMsg("宝藏", null, null);
                InterSource.Msgparam info2 = new InterSource.Msgparam(1, 0, msg2);
                Global.mUIReceive.SendMessage("uiToui", info2);

                //再次打开宝藏
                FullShieldUpdateMsg msg4 = new FullShieldUpdateMsg("宝藏", string.Empty, "Depot_One", null);
                Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(7, msg4));
                break;
            case 3:
                FullShieldWindowMsg msg5 = new FullShieldWindowMsg("宝藏", null, null);
                InterSource.Msgparam info5 = new InterSource.Msgparam(1, 0, msg5);
                Global.mUIReceive.SendMessage("uiToui", info5);

                //再次打开宝藏
                FullShieldUpdateMsg msg7 = new FullShieldUpdateMsg("宝藏", string.Empty, "Depot_Two", null);
                Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(7, msg7));
                break;
            case 4:
                FullShieldWindowMsg msg8 = new FullShieldWindowMsg("宝藏", null, null);
                InterSource.Msgparam info8 = new InterSource.Msgparam(1, 0, msg8);
                Global.mUIReceive.SendMessage("uiToui", info8);

                //再次打开宝藏
                FullShieldUpdateMsg msg10 = new FullShieldUpdateMsg("宝藏", string.Empty, "Depot_Three", null);
                Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(7, msg10));
                break;
        }
    }
    #endregion Refresh

    #region UI
    public void OnRecycleVcoinClick() {
        // Selection is read from the cells at click time.
        List<InterItem> itList = FilterItem();

        if (itList.Count == 0) {
            Global.Alert("你未选中装备，无法回收");
            return;
        }

        string msg;
        // The confirmation text depends on whether EquipUtil.CheckHasStone reports any selected
        // item.
        if (CheckHasStone(itList)) {
            msg = "有装备镶嵌有宝石，是否继续回收？";
        } else {
            msg = "确定回收选中的物品吗？";
        }

        uiMsgReceive.confirmWindow.Init(
            msg,
            new ConfirmWindow.OKorCancle(OnConfirmOk),
            null,
            "确认提示",
            "确  定",
            "取  消",
            string.Empty,
            string.Empty
            );
    }

    private void OnConfirmOk(bool result) {
        if (result) {
            // Selection is read again at confirm time, then the total and label are reset; the
            // toggles stay set until a rebuild.
            new RecycleVcoin().RecycleVc(bigPosition, FilterItem());
            totalRecycleMoney = 0;
            SetVcoinLbl(totalRecycleMoney);
        }
    }

    public void OnAllToggle() {
        bool isAllRecycle = allToggle.value;
        // The total is reset first because SetSelected only adds. Checked yields the sum over all
        // item cells; unchecked leaves 0.
        totalRecycleMoney = 0;

        foreach (RecycleVcoinItem item in itemList) {
            item.SetSelected(isAllRecycle);
        }

        SetVcoinLbl(totalRecycleMoney);
    }

    public void ClickSound() {
        Global.OpenCloseSound();
    }

    public void SetVcoinLbl(int sum) {
        vcoinLbl.text = sum.ToString();
    }
    #endregion

    #region CheckPosition
    //0-背包，1-仓库，2-4宝藏中有效的位置范围
    private bool IsInBag(InterItem it) {
        // Bounds are inclusive. The bag spans positions 0 to 100, storage 1000 to 1100, and each
        // depot 50 positions starting at 2000, 3000 or 4000.
        return CheckPositionBetween(it, 0, 100);
    }

    private bool IsInStorage(InterItem it) {
        return CheckPositionBetween(it, 1000, 1100);
    }

    //配置档的数据等于实际客户端的数据量减去1
    private bool IsInBaoZang1(InterItem it) {
        return CheckPositionBetween(it, 2000, 2049);
    }

    private bool IsInBaoZang2(InterItem it) {
        return CheckPositionBetween(it, 3000, 3049);
    }

    private bool IsInBaoZang3(InterItem it) {
        return CheckPositionBetween(it, 4000, 4049);
    }

    private bool CheckPositionBetween(InterItem it, int min, int max) {
        int position = it.mPosition;
        return (min <= position && position <= max);
    }

    private List<InterItem> FilterItem() {
        List<InterItem> itList = new List<InterItem>();
        foreach (RecycleVcoinItem item in itemList) {
            // Empty cells are never selected, but the null check also keeps them out.
            if (item.IsSelected() && item.GetInterItem() != null) {
                itList.Add(item.GetInterItem());
            }
        }
        return itList;
    }

    private bool CheckHasStone(List<InterItem> itList) {
        // Stops at the first item with a stone.
        foreach (InterItem it in itList) {
            if (EquipUtil.CheckHasStone(it)) {
                return true;
            }
        }
        return false;
    }

    #endregion CheckPosition
}

#endregion Recycle Vcoin Part
