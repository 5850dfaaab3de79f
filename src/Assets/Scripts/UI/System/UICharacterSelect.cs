/*
 * Character select panel registered under the name UICharacterSelect; its lock button closes the
 * panel through the panel manager.
 */
using UnityEngine;

public class UICharacterSelect : UIPanelBase
{
    public const string UIName = "UICharacterSelect";

    public UIButton btn_Lock;

    public override string GetUIName()
    {
        return UIName;
    }

    void Start()
    {
        EventDelegate.Add(btn_Lock.onClick, OnClickLock);
    }
    void OnClickLock()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }
}
