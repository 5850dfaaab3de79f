/*
 * Rate-us dialog that keeps a static reference to its live instance, wires the close, OK and
 * backdrop handlers in Start, and shows a description and the gold reward. Closing marks the
 * prompt as cancelled and not accepted. OK marks it accepted, closes the dialog and opens the
 * download page.
 */
using UnityEngine;
using System.Text;

public class UIRateUs : UIDialogBase
{
    public const string UIName = "UIRateUs";
    public UIButton ButtonClose;
    public GameObject BackMask;
    public UILabel Desc;
    public UIButton ButtonOK;
    public UILabel LabelReward;
    public delegate void ClickCallBack();
    public ClickCallBack CallBack;
    static UIRateUs _instance;

    public override string GetUIName()
    {
        return UIName;
    }
    public static UIRateUs GetSingleton()
    {
        return _instance;
    }
    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        base.Awake();
        // Set in Awake and cleared in OnDestroy, so GetSingleton returns null before the dialog
        // wakes and after it is destroyed.
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        if (ButtonClose != null)
        {
            EventDelegate.Add(ButtonClose.onClick, OnClose);
        }

        if (ButtonOK != null)
        {
            EventDelegate.Add(ButtonOK.onClick, OnClickRateUs);
        }

        if (BackMask != null)
        {
            UIEventListener.Get(BackMask).onClick = OnBackMask;
        }
        Desc.text = Utility.GetString(TEXT_DEFINES.ID.describe_09);
        LabelReward.text = GameDefine.RATE_US_REWARD_GOLD.ToString();
    }

    /// <summary>
    /// Backdrop clicks are caught but do nothing, so tapping outside does not close the dialog.
    /// </summary>
    public void OnBackMask(GameObject obj)
    {
    }
    public void OnClose()
    {
        DriverManager.RateUsState = false;
        DriverManager.RateUsCancel = true;
        UIPanelManager.Instance.CloseUI(UIName);
    }
    public void OnClickRateUs()
    {
        DriverManager.RateUsState = true;
        UIPanelManager.Instance.CloseUI(UIName);
        Utility.OpenDownloadURL();
    }
}
