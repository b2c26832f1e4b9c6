/*
 * One row of a recharge reward list. "label*items" sets the label and spawns one RechargeItem per
 * '|'-separated item, laid out left to right.
 */
using UnityEngine;

public class RechargeRow : MonoBehaviour {
    public UILabel labelText;
    public Transform itemPanel;
    public RechargeItem itemResource;

    public void Init(string content, UIScrollView view) {
        string[] infos = content.Split(new char[] { '*' }, System.StringSplitOptions.RemoveEmptyEntries);
        labelText.text = infos[0];

        HandleItemContent(infos[1], view);
    }

    private void HandleItemContent(string content, UIScrollView view) {
        string[] infos = content.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < infos.Length; ++i) {
            RechargeItem item = GameObject.Instantiate(itemResource) as RechargeItem;
            item.transform.parent = itemPanel;
            item.transform.localScale = Vector3.one;
            // Cells sit 110 units apart starting at x -252, so the third item lands at -32.
            item.transform.localPosition = new Vector3(-252 + i * 110, 44, 0);
            item.Init(infos[i]);

            // Lets drags that start on the cell scroll the shared list.
            item.SetDragView(view);
        }
    }
}
