/*
 * A shared confirm dialog whose ComfirmType selects one of four UI names, the text Start writes
 * and some extra behaviour on enable and close. Awake stores the most recently awakened instance
 * in a static field, and any instance's OnDestroy clears it. Callers hand over a one-shot action
 * through SetCallBack; the confirm and ok buttons run it once and then close the dialog by its UI
 * name. UpdateItem fills the description and switches between a coin sprite and an item sprite.
 */
using UnityEngine;
using System;
using HotFix;

public class UIConfirm : UIDialogBase
{
    /// <summary>
    /// These names are what GetUIName and OnClose pass to UIPanelManager.CloseUI, one per
    /// COMFIRM_TYPE value.
    /// </summary>
    public const string UIName = "UIConfirm";
    public const string UIItemName = "UIItemConfirm";
    public const string UIRATEUSName = "UIRateus";
    public const string UI_GUIDE_POWER_NAME = "UIGuidePower";

    public UILabel desc = null;
    public UIButton btnConfirm = null;
    public GameObject spriteObj = null;
    public GameObject desObj = null;
    public UIButton btnOk = null;
    public UIButton ButtonClose;

    public UISprite SpriteItems;
    public UISprite SpriteCoin;
    public UISprite SpriteItemEffect;
    public GameObject BackMask;
    public UIButton ButtonRateUs;
    public UISprite monsterIcon;

    public enum COMFIRM_TYPE
    {
        Common,
        Item,
        RateUs,
        GuidePower
    }

    /// <summary>
    /// Drives the close name, the text set in Start, the sound in OnEnable and the battle-enter
    /// step after closing a GuidePower dialog.
    /// </summary>
    public UIConfirm.COMFIRM_TYPE ComfirmType;
    public GameObject PanelPower;

    private static int Depth = 200;

    /// <summary>
    /// Every enum value has a case, so the empty-string default is reached only by a value cast
    /// outside the enum.
    /// </summary>
    public override string GetUIName()
    {
        string name = string.Empty;

        switch (ComfirmType)
        {
            case UIConfirm.COMFIRM_TYPE.Item:
                name = UIItemName;
                break;
            case UIConfirm.COMFIRM_TYPE.Common:
                name = UIName;
                break;
            case UIConfirm.COMFIRM_TYPE.RateUs:
                name = UIRATEUSName;
                break;
            case UIConfirm.COMFIRM_TYPE.GuidePower:
                name = UI_GUIDE_POWER_NAME;
                break;
            default:
                break;
        }
        return name;
    }

    public System.Action CallBack;
    private static UIConfirm _instance = null;

    public static UIConfirm GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        // Base initialisation runs before this instance becomes the one returned by GetSingleton.
        base.Awake();
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Each button is wired only if assigned, so a dialog of one type can leave out another type's
    /// buttons.
    /// </summary>
    void Start()
    {
        if (btnConfirm != null)
        {
            EventDelegate.Add(btnConfirm.onClick, OnConfirm);
        }

        if (btnOk != null)
        {
            EventDelegate.Add(btnOk.onClick, OnConfirm);
        }

        if (ButtonClose != null)
        {
            EventDelegate.Add(ButtonClose.onClick, OnClose);
        }

        if (BackMask != null)
        {
            // Assigning rather than adding replaces any click handler already on the mask's
            // listener.
            UIEventListener.Get(BackMask).onClick = OnBackMask;
        }

       

        // For these two types desc must be assigned, since its text is set without a null check.
        if (ComfirmType == UIConfirm.COMFIRM_TYPE.RateUs)
        {
            desc.text = Utility.GetString(TEXT_DEFINES.ID.describe_09);

            if (ButtonRateUs != null)
            {
                EventDelegate.Add(ButtonRateUs.onClick, OnRateUs);
            }
        }
        else if (ComfirmType == UIConfirm.COMFIRM_TYPE.GuidePower)
        {
            desc.text = Utility.GetString(TEXT_DEFINES.ID.describe_11);
        }
        
    }

    /// <summary>
    /// Only one action is held, so a second call before confirming replaces the first one, which
    /// then never runs.
    /// </summary>
    public void SetCallBack(System.Action callback)
    {
        CallBack = null;
        CallBack = callback;
    }

    private void OnConfirm()
    {

        // The action is cleared after it runs, so it fires once per SetCallBack. If it throws, it
        // is not cleared and the close below is skipped. With no action set, confirming only
        // closes.
        if (CallBack != null)
        {
            CallBack();
            CallBack = null;
        }

        UIPanelManager.Instance.CloseUI(GetUIName());
    }

    private void OnRateUs()
    {
        Debug.Log("A");
    }

    /// <summary>
    /// Runs each time the dialog is shown, so a RateUs dialog plays the pop sound on every show.
    /// </summary>
    public void OnEnable()
    {
        if (ComfirmType == UIConfirm.COMFIRM_TYPE.RateUs)
        {
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_pop_level", false, false);
        }
    }

    public void SetItemIcon(string spriteName)
    {
        SpriteItems.spriteName = spriteName;
    }

    /// <summary>
    /// All three sprites are turned on first, and then one branch hides whichever ones do not
    /// apply. For example, spriteName "COIN" with count 50 shows the coin and formats the text for
    /// index with 50. Any other name shows the item sprite, puts ItemName into the describe_04 text
    /// and ignores index and count.
    /// </summary>
    public void UpdateItem(TEXT_DEFINES.ID index, string spriteName, string ItemName, int count)
    {
        if (SpriteItems == null)
        {
            Debug.LogError("AAA");
        }
        SpriteItems.gameObject.SetActive(true);
        SpriteItemEffect.gameObject.SetActive(true);
        SpriteCoin.gameObject.SetActive(true);

        // Exact, case-sensitive match on the sprite name.
        if (spriteName == "COIN")
        {
            SpriteItems.gameObject.SetActive(false);
            SpriteItemEffect.gameObject.SetActive(false);
            desc.text = string.Format(Utility.GetString(index), count);
            return;
        }

        SpriteCoin.gameObject.SetActive(false);

        desc.text = string.Format(Utility.GetString(TEXT_DEFINES.ID.describe_04), ItemName);
        SpriteItems.spriteName = spriteName;
    }

    /// <summary>
    /// Uses the same type-to-name mapping as GetUIName.
    /// </summary>
    private void OnClose()
    {
        string name = string.Empty;

        switch (ComfirmType)
        {
            case UIConfirm.COMFIRM_TYPE.Item:
                name = UIItemName;
                break;
            case UIConfirm.COMFIRM_TYPE.Common:
                name = UIName;
                break;
            case UIConfirm.COMFIRM_TYPE.RateUs:
                name = UIRATEUSName;
                break;
            case UIConfirm.COMFIRM_TYPE.GuidePower:
                name = UI_GUIDE_POWER_NAME;
                break;
            default:
                break;
        }

        UIPanelManager.Instance.CloseUI(name);

        // Closing a GuidePower dialog goes on to UIBattleEnterPop's OnEnter, so that singleton
        // must exist at this point.
        if (ComfirmType == UIConfirm.COMFIRM_TYPE.GuidePower)
        {
            UIBattleEnterPop.GetSingleton().OnEnter();
        }
    }

    public void OnBackMask(GameObject obj)
    {
        if (ComfirmType == UIConfirm.COMFIRM_TYPE.RateUs)
            return;

    }
}
