/*
 * A dialog that only wires its cancel button, in Start, so a click closes it through the panel
 * manager under its UI name.
 */
using UnityEngine;
using DG.Tweening;

public class UIPlayerInfo : UIDialogBase
{
    public const string UIName = "UIPlayerInfo";


    public UIButton confirm;
    public UIButton cancel;

    public override string GetUIName()
    {
        return UIName;
    }

    void Start()
    {
        EventDelegate.Add(cancel.onClick, OnCancel);
    }

    void OnCancel()
    {
        UIPanelManager.Instance.CloseUI(GetUIName());
    }
}
