/*
 * Dialog subclass that reports its fixed UI name and holds the enterBattle button.
 */
using UnityEngine;

public class UICottagePop : UIDialogBase
{
    public const string UIName = "UICottagePop";
    public UIButton enterBattle;

    public override string GetUIName()
    {
        return UIName;
    }
}
