/*
 * Reward cell built from "typeId&count". The count text is kept and passed with the parsed type id
 * to AutoSetData.
 */
using UnityEngine;
using System;
using InterMsg;

public class RechargeItem : RewardItem {
    public UIDragScrollView dragView;
    private string numberStr;

    public void Init(string content) {

        string[] infos = content.Split(new char[] { '&' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Must be stored before HandleTypeId runs, because HandleTypeId reads numberStr.
        numberStr = infos[1];
        HandleTypeId(infos[0]);
    }

    public void SetDragView(UIScrollView view) {
        dragView.scrollView = view;
    }

    private void HandleTypeId(string typeIdStr) {
        int typeID = int.Parse(typeIdStr);
        this.AutoSetData(typeID, numberStr, null);
    }
}
