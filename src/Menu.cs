using System;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// A window's side menu, as read from AfMenu/&lt;window&gt;.json.
/// </summary>
public class Menu
{
    public AfMenuItem[] menus;
}

public class AfMenuItem
{
    public string Name;
    // The title shown when the entry is selected; empty for the entry's name.
    public string title;
    // The entry's tabs; null or empty when it has none.
    public string[] subs;
}

[Serializable]
public class ItemSize
{
    public int width;
    public int height;
}

public class JsonParse
{
    // Built once: the serializer caches what it learns of a type in its options.
    public static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

    public T Parse<T>(string json)
    {
        return JsonSerializer.Deserialize<T>(json, Options);
    }
}

/// <summary>
/// On the menu-button prefab: a click selects its entry through the controller.
/// </summary>
public class MenuInfo : MonoBehaviour
{
    public UILabel label;
    [HideInInspector] public AfMenuItem Item;
    [HideInInspector] public AfMenuController Controller;

    void Start()
    {
        RefreshCount();
    }

    void OnClick()
    {
        Controller.ClickHandler(Item, gameObject);
    }

    // The wide list (any type but 0) has its own selected art.
    public void ButtonSelect(int type)
    {
        GetComponent<UISprite>().spriteName = type == 0 ? "caidan_xuanzhong" : "caidan_xuanzhong_kuan";
    }

    public void ButtonUnselect()
    {
        GetComponent<UISprite>().spriteName = "caidan_putong";
    }

    // Entries carry no count in this build: the label shows the entry's name.
    public void RefreshCount()
    {
        label.text = Item.Name;
    }
}

/// <summary>
/// The guild window's tab art, shared by the other tab rows.
/// </summary>
public class Guild
{
    public static void SelectButtonSprite(UISprite sprite)
    {
        sprite.spriteName = "anniu_xuanzhong";
    }

    public static void UnSelectButtonSprite(UISprite sprite)
    {
        sprite.spriteName = "anniu_putong";
    }
}

/// <summary>
/// Holds the labels of a tab, the level label too.
/// </summary>
public class FontTest : MonoBehaviour
{
    public System.Collections.Generic.List<UILabel> mLabelList = new System.Collections.Generic.List<UILabel>();
}
