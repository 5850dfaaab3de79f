/*
 * A character entry whose use button opens the character select panel; the button component is
 * disabled for any player id other than 1 or 2.
 */
using UnityEngine;

public class UICharacterItem : MonoBehaviour
{
    public UIButton btnUse;

    public int mPlayerid;
    
    void Start ()
    {
        if (mPlayerid != 1 && mPlayerid != 2)
        {
            btnUse.enabled = false;
        }

        if (btnUse)
        {
            EventDelegate.Add(btnUse.onClick, OnUse);
        }
    }

    void OnUse()
    {
        UIPanelManager.Instance.OpenUI(UICharacterSelect.UIName);
    }
}
