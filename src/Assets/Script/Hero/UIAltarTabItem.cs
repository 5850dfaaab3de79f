/*
 * Altar tab whose click passes itself to UIHeroAltar's SelectAltar, bound in Start, so that panel
 * must exist first; Refresh selects the toggle and re-lays out toolbar and panel.
 */
using UnityEngine;
using System;

public class UIAltarTabItem : MonoBehaviour
{
    public UIPanel panel; 
    public UITable mTable;
    public int mTabId;
    public bool isInited;
    public Quality quality;

    public GameObject itemObj;

    private Action<UIAltarTabItem> maction;

    public UIGrid toolbar;

    public UIToggle toggle;
    void Start()
    {
        maction +=UIHeroAltar.GetSingleton().SelectAltar;
    }

    void OnClick()
    {
        maction(this);
    }

    public void refreshTable()
    {
        mTable.repositionNow = true;
    }

    public void Refresh()
    {
        toggle.value = true;

        toolbar.repositionNow = true;
        panel.SetDirty();
        panel.Refresh();
    }
}
