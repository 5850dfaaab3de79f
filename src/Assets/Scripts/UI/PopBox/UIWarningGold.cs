/*
 * Shows a not-enough-coins dialog that offers a rewarded ad for free coins. Its label and the ad
 * button tint show whether that ad can be watched now. The state is refreshed on enable, in Start,
 * and then about once per real-time second in Update, so it follows count and availability changes
 * while the dialog stays open. The close and ad buttons are wired in Start, and the singleton is
 * set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

public class UIWarningGold : UIDialogBase
{
    public const string UIName = "UIWarningCoin";
    public UIButton btnOk;

    public UISprite Title;
    public UILabel LabelText;
    public GameObject BackDark;

    public UIButton ButtonAd;
    public UISprite SpriteAdPanel;
    public UISprite SpriteAdIcon;
    public UIButton ButtonClose;

    private static UIWarningGold _instance;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIWarningGold GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    private void Awake()
    {
        base.Awake();
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    private void Start()
    {
        EventDelegate.Add(ButtonClose.onClick, OnClose);
        EventDelegate.Add(ButtonAd.onClick, OnClickAd);
        UpdateAdAvaliable();
    }
    float timeDelta = 0;
    private void Update()
    {
        // RealTime.deltaTime is unscaled, so this keeps counting while the time scale is paused.
        // The accumulator resets to zero instead of subtracting, so the refresh runs at most once
        // per frame.
        timeDelta += RealTime.deltaTime;
        if (timeDelta >= 1.0)
        {
            timeDelta = 0;
            UpdateAdAvaliable();
        }
    }

    /// <summary>
    /// There are three states. With no ad count left, the ad is disabled and describe_06 is shown.
    /// With a count left but no ad ready, the ad is disabled and describe_02 is shown. Otherwise
    /// the ad is enabled and the coin-range config is split on ';', so "100;500" displays
    /// "100-500"; that config needs at least two parts.
    /// </summary>
    public void UpdateAdAvaliable()
    {
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (!data.IsAvaliableAdCount(WAY_OF_WATCH.FreeCoinWithNoMoney))
        {
            DisableAd();
            LabelText.text = Utility.GetString(TEXT_DEFINES.ID.describe_06);
        }
        else
        {
            if (!data.IsAdAvaliable(WAY_OF_WATCH.FreeCoinWithNoMoney))
            {
                DisableAd();
                LabelText.text = Utility.GetString(TEXT_DEFINES.ID.describe_02);
            }
            else
            {
                EnableAd();
                string[] p = ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.AD_FREE_COIN_RANGE).Split(';');
                LabelText.text = p[0] + "-" + p[1];
            }
        }
    }

    public void DisableAd()
    {
        SpriteAdPanel.red = 0.0f;
        SpriteAdIcon.red = 0.0f;
    }

    public void EnableAd()
    {
        SpriteAdPanel.red = 255;
        SpriteAdIcon.red = 255;
    }

    private void Close()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }

    public void OnBack(GameObject obj)
    {

    }

    public void OnClose()
    {
        Close();
    }

    public void OnClickAd()
    {
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();

        if (!data.IsAvaliableAdCount(WAY_OF_WATCH.None))
        {
            DisableAd();
            Utility.ShowPopMessage(TEXT_DEFINES.ID.describe_06);
            return;
        }

        if (data.ShowAdWithIncentivized(WAY_OF_WATCH.FreeCoinWithNoMoney))
        {
            
        }
    }

    void OnEnable()
    {
        UpdateAdAvaliable();
    }

    private void SetText(TEXT_DEFINES.ID index)
    {
        LabelText.text = Utility.GetString(index);
    }
}
