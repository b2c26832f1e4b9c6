using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The full-screen window: the frame and side menu (AfMenuController), the tabs (AfSubMenu) and
/// the page area (AfContent). A window's side menu is read from AfMenu/&lt;window&gt;.json.
/// </summary>
public class AfWindow : MonoBehaviour
{
    public Vector2 size = new Vector2(1000, 600);
    public AfMenuController menuController;
    public AfSubMenu subMenu;
    public AfContent afContent;
    [HideInInspector] public string curMainMenu = string.Empty;

    private string curWindow = string.Empty;
    private Menu menu;
    private object param;

    /// <summary>
    /// Shows the window msg.main with the entry msg.sub (or the first) selected; param goes to
    /// the pages.
    /// </summary>
    public void Open(FullShieldWindowMsg msg)
    {
        gameObject.SetActive(true);
        menuController.gameObject.SetActive(true);
        curWindow = msg.main;
        param = msg.param;
        menu = menuController.ReadJson(msg.main);
        AfMenuItem item = Array.Find(menu.menus, m => m.Name == msg.sub) ?? menu.menus[0];
        menuController.SetTitle(item);
        menuController.Show(menu, item);
        menuController.Reshape();
        ClickSub(item.Name, null);
    }

    public void ClickMenuItem(string name)
    {
        ClickSub(name, null);
    }

    /// <summary>
    /// Shows the tabs of entry root with sub (or the first tab) lit, and the page of that tab, or
    /// of the entry when it has no tabs.
    /// </summary>
    public void ClickSub(string root, string sub)
    {
        curMainMenu = root;
        AfMenuItem item = Array.Find(menu.menus, m => m.Name == root);
        string[] subs = item == null || item.subs == null ? new string[0] : item.subs;
        if (sub == null && subs.Length > 0)
        {
            sub = subs[0];
        }
        subMenu.SetCurMenu(root);
        subMenu.Show(subs, sub);
        afContent.Show(sub ?? root, param);
    }

    /// <summary>
    /// Hands function and param to the open page of the window that msg names.
    /// </summary>
    public void UpdateWindow(FullShieldUpdateMsg msg)
    {
        if (msg.window != curWindow || afContent.curContent == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(msg.sub))
        {
            ClickSub(curMainMenu, msg.sub);
        }
        afContent.curContent.SendMessage(msg.function, msg.param, SendMessageOptions.DontRequireReceiver);
    }

    public void Close()
    {
        subMenu.Close();
        afContent.Clear();
        curMainMenu = string.Empty;
        gameObject.SetActive(false);
    }

    public Transform GetCloseTransform()
    {
        return menuController.closeBtn.transform;
    }
}

/// <summary>
/// The page area. Pages are prefabs loaded by name (AfPage/&lt;name&gt;), given the window's
/// parameter once, and kept while the window is open.
/// </summary>
public class AfContent : MonoBehaviour
{
    [HideInInspector] public GameObject curContent;
    private Dictionary<string, GameObject> pages = new Dictionary<string, GameObject>();

    public void Show(string name, object param)
    {
        if (curContent != null)
        {
            curContent.SetActive(false);
        }
        GameObject page;
        if (!pages.TryGetValue(name, out page) || page == null)
        {
            GameObject prefab = Resources.Load("AfPage/" + name, typeof(GameObject)) as GameObject;
            if (prefab == null)
            {
                Debug.LogWarning("No page " + name);
                curContent = null;
                return;
            }
            page = Instantiate(prefab) as GameObject;
            page.transform.parent = transform;
            page.transform.localPosition = Vector3.zero;
            page.transform.localScale = Vector3.one;
            pages[name] = page;
            CustomBehavior behavior = page.GetComponent<CustomBehavior>();
            if (behavior != null)
            {
                behavior.Init(param);
            }
        }
        curContent = page;
        page.SetActive(true);
    }

    public void Clear()
    {
        foreach (GameObject page in pages.Values)
        {
            Destroy(page);
        }
        pages.Clear();
        curContent = null;
    }
}

/// <summary>
/// Base of a page: Init takes the parameter that the window was opened with.
/// </summary>
public class CustomBehavior : MonoBehaviour
{
    public virtual void Init(object param)
    {
    }
}

public class FullShieldWindowMsg
{
    public string main;
    public string sub;
    public object param;

    public FullShieldWindowMsg(string main, string sub, object param)
    {
        this.main = main;
        this.sub = sub;
        this.param = param;
    }
}

public class FullShieldUpdateMsg
{
    public string window;
    public string sub;
    public string function;
    public object param;

    public FullShieldUpdateMsg(string window, string sub, string function, object param)
    {
        this.window = window;
        this.sub = sub;
        this.function = function;
        this.param = param;
    }
}

/// <summary>
/// The mall page.
/// </summary>
public class Mall : CustomBehavior
{
    // Leaving the mall ends the guide that led into it.
    public void CloseButton_Click()
    {
        if (Global.uiMsgReceive.GuidePanel != null)
        {
            Global.uiMsgReceive.GuidePanel.CloseGuide(false);
        }
    }
}
