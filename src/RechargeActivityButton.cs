/*
 * Tab button for a recharge activity list, set up from "name|id". On click it forwards its id to
 * the owning RechargeActivity unless it is already lit. Names of 8 or more characters scroll
 * sideways inside the panel's clip region.
 */
using UnityEngine;
using System.Collections;

public class RechargeActivityButton : MonoBehaviour {
    public UISprite spriteBg;
    public UILabel labelName;
    public UIPanel panel;

    private int btnId;
    private bool isLight;
    private RechargeActivity activityPanel;

    public void newInit(string content, RechargeActivity activityPanel) {
        // RemoveEmptyEntries means "name||3" still yields two fields. A missing or non-numeric id
        // makes int.Parse throw.
        string[] infos = content.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
        Init(infos[0], int.Parse(infos[1]));
        this.activityPanel = activityPanel;
    }

    public int GetId() {
        return btnId;
    }

    private void Init(string name,int btnId) {
        labelName.text = name.Trim();
        this.btnId = btnId;
 
        AdjustLabel();
    }

    private void AdjustLabel() {
        // Names shorter than 8 characters stay centered and static.
        if (labelName.text.Length < 8) {
            return;
        }

        labelName.pivot = UIWidget.Pivot.Left;
        Vector3 localPos = labelName.transform.localPosition;
        localPos.x = -100;
        labelName.transform.localPosition = localPos;

        StartCoroutine(DelayToMove());
    }

    private IEnumerator DelayToMove() {
        yield return new WaitForSeconds(1f);

        while (true) {
            yield return new WaitForSeconds(1 / 60f);

            Vector3 pos = labelName.transform.localPosition;
            // Moves left one unit per tick while the label's right edge (width plus x) is past the
            // clip's right edge (centre x plus half of z). Example: with clip x 0 and z 200, a
            // label 250 wide starting at -100 moves 50 steps to -150. It then pauses, resets,
            // pauses and repeats forever.
            if (labelName.width + pos.x > panel.baseClipRegion.z * 0.5f + panel.baseClipRegion.x) {
                pos.x -= 1;
                labelName.transform.localPosition = pos;
            } else {
                yield return new WaitForSeconds(1f);
                pos.x = -100;
                labelName.transform.localPosition = pos;
                yield return new WaitForSeconds(1f);
            }
        }
    }

    public void SetScrollView(UIScrollView view) {
        spriteBg.GetComponent<UIDragScrollView>().scrollView = view;
    }

    public void SetButtonLight(bool isLight) {
        this.isLight = isLight;
        spriteBg.spriteName = isLight ? "zianniu" : "zuoan_hei";
    }

    public void OnClick() {
        // The lit button is the current one, so clicking it again does nothing.
        if (isLight) {
            return;
        }

        activityPanel.OnButtonClick(btnId);
    }
}
