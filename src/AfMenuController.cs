/*
 * Builds a vertical list of menu buttons from a Menu parsed from JSON, puts them under items,
 * highlights one and sends clicks on to afFullShield. Show and ShowBg first destroy the old
 * buttons and clear _itemList. initMenu then filters the entries, creates one button per entry,
 * stacks it, and for a long "特惠" list adds clipping, a scroll view and a scroll bar. A click
 * retitles the label, moves the highlight and calls afFullShield.ClickMenuItem. Close and Reshape
 * act on the frame itself, and Reshape sizes it from afFullShield.size.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

public class AfMenuController : MonoBehaviour
{

    public GameObject leftTop;
    public GameObject rightTop;
    public GameObject leftDown;
    public GameObject rightDown;

    public UISprite top;
    public UISprite down;
    public UISprite right;
    public UISprite left;
    public UISprite top2;
    public UISprite hengfuLeft;
    public UISprite hengfuRight;

    public GameObject closeBtn;
    public GameObject huawen2Left;
    public GameObject huawen2Right;

    public UISprite di;

    public ItemSize itemSize;

    public GameObject itemPref;

    public GameObject items;

    public UILabel titleLbl;

    public GameObject listBorader;

    public AfWindow afFullShield;


    public GameObject closeBtnSprite;

    /// <summary>
    /// Names for which SetTitle(AfMenuItem) keeps the current label when the item has no title of
    /// its own.
    /// </summary>
    private string[] needNotSetTitles = { "装备获取" };

    public GameObject ScrollPref;
    public int type = 0;
    /// <summary>
    /// Set in Start; InstanceSetTitle and SetTitleLabelSpacingX go through it, so they need an
    /// instance whose Start has run.
    /// </summary>
    private static AfMenuController Instance;
    private List<GameObject> _itemList = new List<GameObject>();
    /// <summary>
    /// DestroyPanel removes a panel's entry here before destroying it.
    /// </summary>
    private Dictionary<GameObject, string> _panel_path_map = new Dictionary<GameObject, string>();

    public UIScrollBar ScrollBar;
    // The special-offer scroll bar made by initMenu; DestoryMenuItems removes it with the items.
    private GameObject offerScrollBar;


    /// <summary>
    /// Stored by ClickHandler and read by TrueClickHandler, so the two always act on the same
    /// click.
    /// </summary>
    private AfMenuItem currentItem;
    private GameObject currentGo;

    #region public methods
	public void ShowBg (string title)
	{
			
		DestoryMenuItems ();
		this._itemList.Clear ();
		listBorader.SetActive (false);
	}

	/// <summary>
	/// Rebuilds the list, then sends ButtonSelect to the first button whose item Name equals
	/// menuSelected.Name; if none matches, no button is selected. type is stored only after that,
	/// and ChangeButtonSelect later passes it along.
	/// </summary>
	public void Show (Menu menus, AfMenuItem menuSelected, int type = 0)
	{
		DestoryMenuItems ();
		this._itemList.Clear ();
		listBorader.SetActive (true);
		initMenu (menus, type);
		for (int i = 0; i < _itemList.Count; i++) {
			if (_itemList [i].GetComponent<MenuInfo> ().Item.Name == menuSelected.Name) {

				_itemList [i].SendMessage ("ButtonSelect", type);
				break;
			}
		}
        this.type = type;
	}

    /// <summary>
    /// Returns the first button whose item Name matches, or null when none does.
    /// </summary>
    public Transform GetBtnTransform(string name)
    {
        for (int i = 0; i < this._itemList.Count; i++)
        {
            if (_itemList[i].GetComponent<MenuInfo>().Item.Name == name)
            {
                return _itemList[i].transform;
            }
        }
        return null;
    }

    #endregion

    /// <summary>
    /// Resources.Load takes a path relative to a Resources folder, without the file extension; a
    /// missing asset throws here instead of returning null.
    /// </summary>
    public static string GetJsonString(string url)
	{
		TextAsset asset = Resources.Load (url, typeof(TextAsset)) as TextAsset;

		if (asset == null) {
            throw new Exception("Load TextAsset Fail  " + url);
		}
		return asset.text;

	}

	/// <summary>
	/// The name is looked up under AfMenu, so "X" loads "AfMenu/X" and then parses it into a Menu.
	/// </summary>
	public Menu ReadJson (string fileName)
	{
		string json = GetJsonString ("AfMenu/" + fileName);
		Menu menu = CreateMenu (json);
		return menu;
	}

	/// <summary>
	/// The border width is set before the null check, so it changes even when there is no menu to
	/// build: 150 for type 0, 196 for any other type.
	/// </summary>
	private void initMenu (Menu menu, int type = 0)
	{

		if (type == 0) {
			listBorader.GetComponent<UISprite> ().width = 150;
		} else {
			listBorader.GetComponent<UISprite> ().width = 196;
		}

		if (menu == null || menu.menus == null) {
			Debug.LogError ("No Menu Info ");
			return;
		}
		// Only the first entry with that name is removed when ShowJHM is false, and the filtered
		// array is written back into the caller's Menu object.
		List<AfMenuItem> menuslist = new List<AfMenuItem> (menu.menus);
		for (int i = 0; i < menuslist.Count; i++) {
			if (menuslist [i].Name == "激活码" && UIMsgReceive.ShowJHM == false) {
				menuslist.RemoveAt (i);
				break;
			}
		}
		menu.menus = menuslist.ToArray ();



		// An entry named "符文" is skipped unless IsOpenFW is set. Each button is added to _itemList
		// before ChangeItemTransform runs, because its row comes from the list count.
		foreach (AfMenuItem item in menu.menus) {
			if (Global.uiMsgReceive.IsOpenFW) {
				GameObject mItem = Instantiate (this.itemPref) as GameObject;

				_itemList.Add (mItem);
				SetMenuInfo (mItem, item);
				SetMenuTransform (mItem, this.items);
				ChangeItemTransform (mItem, _itemList, type);
			} else {
				if (item.Name != "符文") {
					GameObject mItem = Instantiate (this.itemPref) as GameObject;

					_itemList.Add (mItem);
					SetMenuInfo (mItem, item);
					SetMenuTransform (mItem, this.items);
					ChangeItemTransform (mItem, _itemList, type);
				}
			}
		}


		// The title label must already hold "特惠" when this runs. With eight or more buttons, the
		// border grows by 15, items gets a soft-clipped panel (reused if present) and a vertical
		// scroll view, and the new scroll bar is kept in offerScrollBar.
		if (this.titleLbl.text == "特惠" && _itemList.Count > 7) {
			listBorader.GetComponent<UISprite> ().width += 15;
			UIPanel panel = items.GetComponent<UIPanel> ();
			if (panel == null) {
				panel = items.AddComponent<UIPanel> ();
			}
			panel.depth = 91;
			panel.clipping = UIDrawCall.Clipping.SoftClip;
			panel.clipOffset = Vector2.zero;
			panel.baseClipRegion = new Vector4 (135, -278, 200, 590);

			UIScrollView view = items.GetComponent<UIScrollView> ();
			if (view == null) {
				view = items.AddComponent<UIScrollView> ();
			}
			view.enabled = true;
			view.movement = UIScrollView.Movement.Vertical;
			view.showScrollBars = UIScrollView.ShowCondition.Always;

			GameObject scrollBar = offerScrollBar = GameObject.Instantiate (ScrollPref) as GameObject;
			scrollBar.transform.parent = items.transform.parent;
			scrollBar.transform.localScale = Vector3.one;
			scrollBar.transform.localPosition = new Vector3 (-438f, -278 + 533.5f, 0);
			UIScrollBar bar = scrollBar.GetComponent<UIScrollBar> ();
			view.verticalScrollBar = bar;
			bar.value = 0;
			bar.barSize = 0.08136f;

			bar.Karl_IsChange = true;
			foreach (GameObject mItem in _itemList) {
				// UIDragScrollView lets a drag that starts on a button scroll the clipped list.
				mItem.AddComponent<UIDragScrollView> ();
			}

		}


		//设置滚动条默认不动
		if (this.titleLbl.text == "神炉" || this.titleLbl.text == "符文") {
			ScrollBar.value = 1;
		}
	}

	public void SetBgTransparent (float value)
	{
		this.di.alpha = value;
	}

	public static void InstanceSetTitle (string title)
	{
		Instance.SetTitle (title);
	}

	/// <summary>
	/// Titles holding any ASCII letter or digit get spacing 0; otherwise 4 characters get 20, 5 get
	/// 0 and any other length gets 48, so a two-character title gets 48.
	/// </summary>
	public void SetTitle (string title)
	{
		titleLbl.text = title;
		if (this.CheckTitle (title)) {
			titleLbl.spacingX = 0;
		} else if (title.Length == 4) {
			titleLbl.spacingX = 20;
		} else if (title.Length == 5) {
			titleLbl.spacingX = 0;
		} else {
			titleLbl.spacingX = 48;
		}
	}

	/// <summary>
	/// An explicit title always wins; otherwise Name is used, unless Name is in needNotSetTitles,
	/// in which case the label stays as it is.
	/// </summary>
	public void SetTitle (AfMenuItem item)
	{
		if(!string.IsNullOrEmpty(item.title)){
			SetTitle(item.title);
		}else{
			if(IsNotNeedToSetTitle(item.Name))
				return;
			SetTitle(item.Name);
		}
	}
	private bool IsNotNeedToSetTitle(string title){
		for(int i=0;i<needNotSetTitles.Length;i++){
			if(needNotSetTitles[i].Equals(title))
				return true;
		}
		return false;
	}

	/// <summary>
	/// The three ranges are the ASCII digits, upper-case letters and lower-case letters; the first
	/// such character returns true.
	/// </summary>
	private bool CheckTitle (string title)
	{
		char[] cs = title.ToCharArray ();

		foreach (char c in cs) {
			if ((c > '/' && c < ':') || ((c > '@' && c < '[') || (c > '`' && c < '{'))) {
				return true;
			}
		}
		return false;
	}

	private void Start ()
	{
		Instance = this;
	}

	private void OnDestroy ()
	{
    }

	public static void SetTitleLabelSpacingX (int spaceX)
	{
		Instance.titleLbl.spacingX = spaceX;
	}

	/// <summary>
	/// Row y is -23.6 - (count - 1) * 79, so the third button (count 3) sits at -181.6. Type 0 uses
	/// x 104.98 and width 122; other types use x 126 and width 165.
	/// </summary>
	private void ChangeItemTransform (GameObject mItem, List<GameObject> _itemListm, int type = 0)
	{
		int count = _itemList.Count;
		Vector3 temp = mItem.transform.localPosition;
		if (type == 0) {
			mItem.transform.localPosition = new Vector3 (104.98f, -23.6f - (count - 1) * 79, temp.z);
			mItem.GetComponent<UISprite> ().width = 122;
		} else {
			mItem.transform.localPosition = new Vector3 (126f, -23.6f - (count - 1) * 79, temp.z);
			mItem.GetComponent<UISprite> ().width = 165;
		}
	}

	/// <summary>
	/// The parent is set first so that the zero position and unit scale are relative to items.
	/// </summary>
	private void SetMenuTransform (GameObject mItem, GameObject parent)
	{
		mItem.transform.parent = parent.transform;
		mItem.transform.localPosition = Vector3.zero;
		mItem.transform.localScale = Vector3.one;
	}

	private void SetMenuInfo (GameObject mItem, AfMenuItem item)
	{
		MenuInfo info = mItem.GetComponent<MenuInfo> ();
		info.Item = item;
		info.Controller = this;
	}

	/// <summary>
	/// Every child of items must carry a MenuInfo component.
	/// </summary>
	public void UpdateActivityMenuCount()
	{
		for (int i = 0; i < items.transform.childCount; i ++) {
			MenuInfo info = items.transform.GetChild (i).GetComponent<MenuInfo> ();
			info.RefreshCount();
		}
	}

	private Menu CreateMenu (string json)
	{
		JsonParse parse = new JsonParse ();

		return parse.Parse<Menu> (json);
	}

	/// <summary>
	/// A click on the item whose Name equals the current title does nothing, not even the sound.
	/// </summary>
	public void ClickHandler (AfMenuItem item, GameObject go)
	{

        if (item.Name == titleLbl.text)
        {

            return;
        }


		Global.OpenCloseSound ();
        this.currentItem = item;
        this.currentGo = go;

        TrueClickHandler();
	}

    /// <summary>
    /// The title is set first, then the highlight, then afFullShield is told the item Name.
    /// </summary>
    private void TrueClickHandler()
    {
        SetTitle(currentItem);
        ChangeButtonSelect(currentGo);
        afFullShield.ClickMenuItem(currentItem.Name);
    }

	/// <summary>
	/// All buttons but go are unselected, and go is selected with the type stored by the last Show.
	/// </summary>
	private void ChangeButtonSelect (GameObject go)
	{
		foreach (GameObject mItem in _itemList) {
			if (go != mItem) {
                mItem.SendMessage("ButtonUnselect");

			} else {
                mItem.SendMessage("ButtonSelect", type);
			}
		}
	}

	/// <summary>
	/// Hotkeys are turned back on only when a map target exists, it is not in the CSTRunLoading
	/// state and the loading effect is hidden; otherwise they stay off.
	/// </summary>
	public void Close ()
	{
        //聚灵屏蔽快捷键打开界面
		if (DisplayMap.mTarget !=null && DisplayMap.mTarget.mState != (int)InterMsg.CharObjInfo.CharStateType.CSTRunLoading 
			&& Global.uiMsgReceive.GameCameraEffect.showLoading == false) {
			Global.uiMsgReceive.mHotKey.OpenHotkey = true;
		}else{
			Global.uiMsgReceive.mHotKey.OpenHotkey = false;
		}


		//关闭时检查商城处于什么状态
		if (afFullShield != null && afFullShield.curMainMenu == "商城" && afFullShield.afContent != null && afFullShield.afContent.curContent != null) {
			// The current content must carry a Mall component.
			Mall mall = afFullShield.afContent.curContent.GetComponent<Mall> ();
			mall.CloseButton_Click ();
		}

		//打开符文面板之后关闭时  特殊处理下
		if (afFullShield != null && afFullShield.curMainMenu == "符文商店" && afFullShield.afContent != null && afFullShield.afContent.curContent != null) {
			FullShieldWindowMsg fswmsg = new FullShieldWindowMsg ("符文",null,null);
			InterSource.Msgparam callmsg = new InterSource.Msgparam (1, 0, fswmsg);
			Global.mUIReceive.SendMessage ("uiToui", callmsg);	//关闭当前的符文商店  打开符文面板
		}

		// Buttons are destroyed before the object is deactivated and the list cleared, and
		// afFullShield is closed last.
		this.DestoryMenuItems ();
		this.gameObject.SetActive (false);
		this._itemList.Clear ();
		afFullShield.Close ();

      
    }

	/// <summary>
	/// Destroy runs after the current update, so the child loop is not changed while it runs; the
	/// offer scroll bar lives outside items and is removed on its own.
	/// </summary>
	private void DestoryMenuItems ()
	{
		foreach (Transform item in this.items.transform) {
			GameObject.Destroy (item.gameObject);

		}
		if (offerScrollBar != null) {
			GameObject.Destroy (offerScrollBar);
		}
	}

	/// <summary>
	/// A null panel is ignored. Deactivating first hides it at once, because Destroy takes effect
	/// only after the current update.
	/// </summary>
	public void DestroyPanel (GameObject panel)
	{

        if(panel==null)
        {
            return;
        }
		panel.SetActive (false);
		this._panel_path_map.Remove (panel);
		GameObject.Destroy (panel);


	}

	/// <summary>
	/// With size (820, 600), width is 800 and height 600, so di becomes 848 by 630, leftTop x -400,
	/// rightTop x 400, rightDown (438, -599) and leftDown (-440, -599). width / 2 is integer
	/// division.
	/// </summary>
	public void Reshape ()
	{
		int width = (int)afFullShield.size.x - 20;
		int height = (int)afFullShield.size.y;

		di.width = width + 48;
		di.height = height + 30;

		Vector3 pos = leftTop.transform.localPosition;
		pos.x = width / 2 * -1;
		leftTop.transform.localPosition = pos;


		pos = rightTop.transform.localPosition;
		pos.x = width / 2;

		rightTop.transform.localPosition = pos;


		pos = rightDown.transform.localPosition;
		pos.x = width / 2 + 38;
		pos.y = (height - 1) * -1;
		rightDown.transform.localPosition = pos;



		pos = leftDown.transform.localPosition;
		pos.x = width / 2 * -1 - 40;
		pos.y = (height - 1) * -1;
		leftDown.transform.localPosition = pos;



		down.transform.localPosition = new Vector3 (down.transform.localPosition.x, height * -1, down.transform.localPosition.z);


		left.transform.localPosition = new Vector3 (width / 2 * -1 - 1, left.transform.localPosition.y, left.transform.localPosition.z);
		right.transform.localPosition = new Vector3 (width / 2 + 39, right.transform.localPosition.y, right.transform.localPosition.z);


		closeBtn.transform.localPosition = new Vector3 (width / 2 - 30, closeBtn.transform.localPosition.y, closeBtn.transform.localPosition.z);

		huawen2Left.transform.localPosition = new Vector3 ((width / 2 + 9) * -1, huawen2Left.transform.localPosition.y, huawen2Left.transform.localPosition.z);
		huawen2Right.transform.localPosition = new Vector3 (width / 2 + 9, huawen2Right.transform.localPosition.y, huawen2Right.transform.localPosition.z);


		// top2 is 75 wider than top, and each banner half gets top2.width / 2, so 875 gives 437
		// each. The side pieces get height - 100, here 500.
		top.width = width;
		top2.width = top.width + 75;
		hengfuLeft.width = top2.width / 2;
		hengfuRight.width = top2.width / 2;
		down.width = width;

		right.width = height - 100;
		left.width = height - 100;
	}

}
