/*
 * Builds a horizontal row of sub-menu buttons under itemsParent and handles clicks on them. Each
 * rebuild calls Close to clear the old row first. subNames and subBtns are filled in step, so a
 * button and its name share one index. Show also looks up FunctionLevel, greys out locked entries
 * and adds a red level tag. A click is checked against the same level rule and, if allowed, is
 * passed to afFullShiled.ClickSub with the root menu last given to SetCurMenu.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

public class AfSubMenu : MonoBehaviour
{

    public Transform itemsParent;
    public GameObject itemPref;

    public AfWindow afFullShiled;

    /// <summary>
    /// Index of the button that matched hightlight in the last build; a click on that index is
    /// ignored. If no name matches, it keeps its old value.
    /// </summary>
    private int curNameIndex = 0;

    private List<string> subNames = new List<string>();
    private List<GameObject> subBtns = new List<GameObject>();
    private string curRootMenu = String.Empty;

    /// <summary>
    /// Children are copied into a list first, then destroyed; Destroy runs after the current
    /// update, so the old buttons stay children until then.
    /// </summary>
    public void Close()
    {
        List<GameObject> itemlist = new List<GameObject>();
        for (int i = 0; i < itemsParent.childCount; i++)
        {
            itemlist.Add(itemsParent.GetChild(i).gameObject);
        }



        foreach (GameObject obj in itemlist)
        {
            GameObject.Destroy(obj);
        }


        subNames.Clear();
        subBtns.Clear();
    }

    /// <summary>
    /// The loop leaves index equal to Count when no name matches, which returns null.
    /// </summary>
    public Transform GetBtnTransform(string name)
    {

        int index = 0;

        for (index = 0; index < subNames.Count; index++)
        {
            if (subNames[index] == name)
            {

                break;
            }
        }


        if (index != subNames.Count)
        {
            return subBtns[index].transform;
        }

        return null;
    }
    /// <summary>
    /// Buttons start at x 84 and are 120 apart at y -5, so the third one sits at x 324; each is 108
    /// wide with a 108 by 70 collider. onClick is assigned rather than added, and no level check is
    /// made here.
    /// </summary>
    public void LittleWindowShow(string[] names, string hightlight)
    {
        Close();


        int x = 0;
        int w = 0;
        int w2 = 0;
        x = 84;
        w = 120;
        w2 = 108;
        for (int i = 0; i < names.Length; i++)
        {
            GameObject mItem = Instantiate(this.itemPref) as GameObject;
            mItem.transform.parent = this.itemsParent;
            mItem.transform.localScale = Vector3.one;
            mItem.transform.localPosition = new Vector3((i * w) + x, -5, 0);
            mItem.SetActive(true);
            subNames.Add(names[i]);
            subBtns.Add(mItem);
            UIEventListener.Get(mItem).onClick = SubBtnClick;
            UILabel txt = mItem.GetComponentInChildren<UILabel>();
            if (txt != null)
            {
                txt.text = names[i];
            }
            UISprite sprite = mItem.GetComponent<UISprite>();
            sprite.width = w2;

            BoxCollider boxcollider = mItem.GetComponent<BoxCollider>();

            boxcollider.size = new Vector2(w2, 70);
            boxcollider.center = new Vector2(boxcollider.center.x, -15.7f);

            if (names[i] == hightlight)
            {
                Guild.SelectButtonSprite(sprite);
                curNameIndex = i;

            }
            else
            {
                Guild.UnSelectButtonSprite(sprite);
            }

        }
    }

    /// <summary>
    /// Type 0 starts at x 45 and type 1 at x 90, both spaced 120 with width 108; any other type
    /// starts at -98, spaced 160 with width 138, so its second button sits at x 62.
    /// </summary>
    public void Show(string[] names, string hightlight, int type = 0)
    {
        Close();
        int x = 0;
        int w = 0;
        int w2 = 0;

        if (type == 0)
        {
            x = 45;//身体
            w = 120;
            w2 = 108;


        }
        else if (type == 1)
        {
            x = 90;//降魔
            w = 120;
            w2 = 108;

        }
        else
        {
            x = -98;//仙盟
            w = 160;
            w2 = 138;
        }
        for (int i = 0; i < names.Length; i++)
        {
            GameObject mItem = Instantiate(this.itemPref) as GameObject;
            FontTest font = mItem.AddComponent<FontTest>();
            mItem.transform.parent = this.itemsParent;
            mItem.transform.localScale = Vector3.one;
            mItem.transform.localPosition = new Vector3((i * w) + x, 15, 0);
            mItem.SetActive(true);
            subNames.Add(names[i]);
            subBtns.Add(mItem);
            // The handler is added to any already on the prefab's listener.
            UIEventListener.Get(mItem).onClick += SubBtnClick;
            UILabel txt = mItem.GetComponentInChildren<UILabel>();
            font.mLabelList.Add(txt);
            if (txt != null)
                txt.text = names[i];
            UISprite sprite = mItem.GetComponent<UISprite>();
            sprite.width = w2;

            BoxCollider boxcollider = mItem.GetComponent<BoxCollider>();

            boxcollider.size = new Vector2(w2, 70);
            boxcollider.center = new Vector2(boxcollider.center.x, -15.7f);

            if (names[i] == hightlight)
            {
                Guild.SelectButtonSprite(sprite);
                curNameIndex = i;

            }
            else
            {
                Guild.UnSelectButtonSprite(sprite);
            }

            // FunctionLevel maps a name to the level it needs. Only the first matching key counts,
            // and a rebirth level above zero lifts the lock.
            var function = Global.uiMsgReceive.FunctionLevel;

            foreach (string level in function.Keys)
            {
                if (level == names[i])
                {


                    int curlevel = function[level];
                    if (Global.mInterClient.mMainCharacter.mRebornLevel > 0) //转生后不限功能等级
                    {
                        break;
                    }

                    // A locked button gets a grey label, a red "Lv.N" copy of the label, and an
                    // unselected sprite even when it matches hightlight.
                    if (Global.mInterClient.mMainCharacter.mLevel < curlevel)
                    {
                        if (txt != null)
                        {
                            txt.color = Color.gray;
                        }
                        UILabel LvLable = UILabel.Instantiate(txt) as UILabel;
                        font.mLabelList.Add(LvLable);
                        LvLable.transform.parent = txt.transform.parent;
                        LvLable.pivot = UIWidget.Pivot.TopRight;
                        // The tag is pivoted at its top-right, 44 to the right of the label and
                        // lowered by half the label's printed height less 5.
                        LvLable.transform.localPosition = new Vector3(txt.transform.localPosition.x + 44, txt.transform.localPosition.y - (txt.printedSize.y) / 2 + 5, txt.transform.localPosition.z);
                        LvLable.transform.localScale = Vector3.one;
                        LvLable.fontSize = 14;
                        LvLable.color = Color.red;
                        LvLable.text = "Lv." + curlevel.ToString();
                        Guild.UnSelectButtonSprite(sprite);
                    }
                    break;
                }
            }

        }
    }
    private void ChangeBoxColliderSize()
    {

    }
    public void SetCurMenu(string menu)
    {
        curRootMenu = menu;

    }

    public void ChangeLoc(Vector3 loc)
    {

        transform.localPosition = loc;

    }

    /// <summary>
    /// The clicked button's index is found by a linear search over subBtns, and a click on
    /// curNameIndex returns without a sound.
    /// </summary>
    private void SubBtnClick(GameObject btn)
    {
        int index = 0;

        for (index = 0; index < subBtns.Count; index++)
        {
            if (subBtns[index] == btn)
            {
                break;
            }
        }


        if (index == curNameIndex)
        {

            return;
        }
        Global.OpenCloseSound();

        var function = Global.uiMsgReceive.FunctionLevel;

        foreach (string level in function.Keys)
        {
            if (level == subNames[index])
            {
                int curlevel = function[level];
                if (Global.mInterClient.mMainCharacter.mRebornLevel > 0) //转生后不限功能等级
                {
                    break;
                }

                // Below the needed level, an alert naming that level and the entry is shown and
                // ClickSub is not called.
                if (Global.mInterClient.mMainCharacter.mLevel < curlevel)
                {
                    Global.Alert(curlevel + " 级开启" + subNames[index] + "系统，赶快去升级吧！");
                    return;
                }
                break;
            }
        }

        afFullShiled.ClickSub(curRootMenu, subNames[index]);
    }
}
