/*
 * One options or pause dialog script serves two prefabs; the object name decides which UI name it
 * reports. Start wires the buttons, the countdown callbacks and the dark-backdrop tap. The volume
 * sliders apply changes at once, and SoundChange saves them to PlayerPrefs on close, restart or
 * quit. Continue starts a countdown: it hides the main panel, then closes the pause UI and resumes
 * the battle. Restart and quit pick a back type from the battle state, fetch an ad and log
 * analytics, then hand control to BattleManager.
 */
using UnityEngine;

public class UIOption : UIDialogBase
{
    public const string UIName = "UIPopup_options";
    public const string UIPauseName = "UIPause";

    /// <summary>
    /// Set in Awake, so it refers to whichever dialog instance woke last.
    /// </summary>
    private static UIOption _instance;

    public UIButton ButtonAbout;
    public UIButton ButtonHelp;
    public UIButton ButtonClose;
    public UIButton ButtonSE;

    public UIButton ButtonRedeemCode;//兑换码
    public UILabel LabelRedeemCode;//兑换码文字

    public GameObject BackDark;

    /// <summary>
    /// Raised by either volume handler and cleared by SoundChange, so PlayerPrefs is written at
    /// most once per batch of slider changes.
    /// </summary>
    private bool ValueChange;

    public UIButton ButtonRestart;
    public UIButton ButtonToMap;
    public UIButton ButtonContinue;

    public UISlider MusicSlider;
    public UISlider SoundEffectSlider;

    public UISprite SpriteRestart;
    public UISprite SpriteToMap;

    public BoxCollider RestartCollider;
    public BoxCollider TopMapCollider;

    public CountDown CountDownObj;

    public GameObject MainPanel;

    public bool CountDownProcessing = false;

    /// <summary>
    /// The first sound-effect change after Start or OnEnable consumes this flag and plays no
    /// preview. OnEnable assigns the slider value right after raising it.
    /// </summary>
    public bool EnableFlag = false;

    public override string GetUIName()
    {
        // An object named "UIPopup_options" reports that name; any other name reports "UIPause".
        return gameObject.name == UIName ? UIName : UIPauseName;
    }

    public static UIOption GetSingleton()
    {
        return _instance;
    }

    void Awake()
    {
        base.Awake();
        _instance = this;
    }

    void Start()
    {
        Utility.AddEventDelegate(ButtonAbout, OnClickAbout);
        Utility.AddEventDelegate(ButtonHelp, OnClickHelp);
        Utility.AddEventDelegate(ButtonClose, OnClickClose);
        Utility.AddEventDelegate(ButtonSE, OnClickSE);
        Utility.AddEventDelegate(ButtonRestart, OnRestart);
        Utility.AddEventDelegate(ButtonToMap, OnQuit);
        Utility.AddEventDelegate(ButtonContinue, OnResume);
        Utility.AddEventDelegate(ButtonRedeemCode, OnRedeemCode);

        if (CountDownObj != null)
        {
            CountDownObj.SetCallBackDelegate(CallBackCountDownBegin, CallBackCountDownEnd);
        }

        EnableFlag = true;

        if (BackDark != null)
        {
            // Tapping the dark backdrop closes the dialog the same way the close button does.
            UIEventListener.Get(BackDark).onClick = OnClickBack;
        }
    }

    public void CallBackCountDownBegin()
    {
        CountDownProcessing = true;
        // The main panel stays hidden for the whole countdown. CallBackCountDownEnd then closes
        // the dialog under the pause name.
        MainPanel.SetActive(false);
    }

    public void CallBackCountDownEnd()
    {
        CountDownProcessing = false;
        UIPanelManager.Instance.CloseUI(UIPauseName);
        BattleManager.GetSingleton().ResumeBattle();
    }

    private void OnClickSE()
    {
    }

    private void OnClickClose()
    {
        Close();
    }

    private void OnClickBack(GameObject obj)
    {
        Close();
    }

    private void Close()
    {
        UIPanelManager.Instance.CloseUI(GetUIName());
        SoundChange();
    }

    public void SoundChange()
    {
        if (ValueChange)
        {
            ValueChange = false;
            // Saves the proxy's current volumes under fixed keys, and only when a slider moved
            // since the last save.
            PlayerPrefs.SetFloat("music_volume", ProxyManager.playerDataProxy.MusicVolume);
            PlayerPrefs.SetFloat("soundeffect_volume", ProxyManager.playerDataProxy.SoundEffectVolume);
        }
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void OnResume()
    {
        PlayCountDown();
    }

    /// <summary>
    /// 点击兑换码按钮
    /// </summary>
    public void OnRedeemCode()
    {
        Debug.Log("code submitted");
        string defaultValue = Utility.GetString(TEXT_DEFINES.ID.GUI_text_324);
        // If the label still shows the default prompt text, nothing was entered. A message is
        // shown and no request is sent.
        if (LabelRedeemCode.text == defaultValue)
        {
            Debug.Log("默认字符串");
            Utility.ShowPopMessage(TEXT_DEFINES.ID.GUI_text_322);
            return;
        }
        HttpNetManager.Instance.GetHttpMessage<RedeemCodeMsg>(PBMessage.MsgType.CS_RedeemCode).SendMessage(true, LabelRedeemCode.text);
    }

    private void OnRestart()
    {
        // Infinite and Festival battles take their back type from the player data proxy; every
        // other state restarts the cottage.
        switch (BattleManager.GetSingleton().CottageBattleState)
        {
            case BattleState.Infinite:
                BattleManager.GetSingleton().SetBackType(ProxyManager.playerDataProxy.GetBackTypeWithSpecialCottage());
                break;
            case BattleState.Festival:
                BattleManager.GetSingleton().SetBackType(ProxyManager.playerDataProxy.GetBackTypeWithSpecialCottage());
                break;
            default:
                BattleManager.GetSingleton().SetBackType(BACK_TYPE.MAP_COTTAGE_RESTART);
                break;
        }

        // Volumes are saved before the restart coroutine takes over.
        SoundChange();
        AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized);
        GameAnalyticsManager.GetSingleton().PELTATIAOnPlayerStageFinish("1", ProxyManager.cottageGameDataProxy.CottageID.ToString(), "1", "2");
        GameAnalyticsManager.GetSingleton().OnMissionFailed(ProxyManager.cottageGameDataProxy.CottageID.ToString(), "重新开始");
        GameAnalyticsManager.GetSingleton().OnPlayGameTimes("结果", "暂停_重新开始");
        
        
        StartCoroutine(BattleManager.GetSingleton().Restart());
    }

    void Update()
    {
        // The countdown has no update of its own here; this dialog ticks it every frame.
        if (CountDownObj != null)
        {
            CountDownObj.UpdateCountDown();
        }
    }

    public void PlayCountDown()
    {
        CountDownObj.PlayCountDown();
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    private void OnQuit()
    {
        // Mirrors OnRestart, but the default back type returns to the cottage map and the exit
        // goes through QuitGame.
        switch (BattleManager.GetSingleton().CottageBattleState)
        {
            case BattleState.Infinite:
                BattleManager.GetSingleton().SetBackType(ProxyManager.playerDataProxy.GetBackTypeWithSpecialCottage());
                break;
            case BattleState.Festival:
                BattleManager.GetSingleton().SetBackType(ProxyManager.playerDataProxy.GetBackTypeWithSpecialCottage());
                break;
            default:
                BattleManager.GetSingleton().SetBackType(BACK_TYPE.MAP_COTTAGE);
                break;
        }
        AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized);
        GameAnalyticsManager.GetSingleton().PELTATIAOnPlayerStageFinish("1", ProxyManager.cottageGameDataProxy.CottageID.ToString(), "1", "2");
        GameAnalyticsManager.GetSingleton().OnMissionFailed(ProxyManager.cottageGameDataProxy.CottageID.ToString(), "退出关卡");
        SoundChange();
        GameAnalyticsManager.GetSingleton().OnPlayGameTimes("结果", "暂停_返回地图");
        
        BattleManager.GetSingleton().QuitGame();
    }

    void OnEnable()
    {
        if (MainPanel != null)
        {
            MainPanel.SetActive(true);
        }

        EnableFlag = true;

        MusicSlider.value = ProxyManager.playerDataProxy.MusicVolume;
        SoundEffectSlider.value = ProxyManager.playerDataProxy.SoundEffectVolume;

        // Restart and map are re-enabled on every open. Only SpriteRestart is null-checked, and
        // the other three references are used together with it.
        if (SpriteRestart != null)
        {
            SpriteRestart.color = Color.white;
            SpriteToMap.color = Color.white;
            RestartCollider.enabled = true;
            TopMapCollider.enabled = true;
        }

        // For cottage 9998, while GuideCottageOnce is false, restart and map are darkened and
        // their colliders disabled.
        if (ProxyManager.cottageGameDataProxy.CottageID == 9998 && !PlayerDataPrefs.GetSingleton().GetPlayerData().GuideCottageOnce)
        {
            if (SpriteRestart != null)
            {
                SpriteRestart.color = Color.black;
                SpriteToMap.color = Color.black;
                RestartCollider.enabled = false;
                TopMapCollider.enabled = false;
            }
        }
    }

    private void OnClickHelp()
    {
        GameAnalyticsManager.GetSingleton().OnClickSettings("结果", "帮助");
        UIPanelManager.Instance.OpenUI("UIHelp");
    }

    private void OnClickAbout()
    {
        UIPanelManager.Instance.OpenUI("UIAbout");
        FMODAudioPlayer.SharedInstance().PlayBackgroundMusic("event:/Music/about", false, 0);
        GameAnalyticsManager.GetSingleton().OnClickSettings("结果", "关于");
    }

    /// <summary>
    /// 音量改变时
    /// </summary>
    public void MusicVolumeValueChange()
    {
        ValueChange = true;
        if (UIProgressBar.current != null)
        {
            // UIProgressBar.current is the slider raising the callback. Its value goes to the
            // proxy and to FMOD at once, and it is saved later by SoundChange.
            float _value = UIProgressBar.current.value;
            ProxyManager.playerDataProxy.MusicVolume = _value;
            FMODAudioPlayer.SharedInstance().SetMusicVolume(_value);
        }
    }

    /// <summary>
    /// 音量改变时
    /// </summary>
    public void SoundEffectVolumeValueChange()
    {
        ValueChange = true;
        if (UIProgressBar.current != null)
        {
            // The volume is stored even when the preview sound is skipped, so the flag only
            // suppresses the sound.
            ProxyManager.playerDataProxy.SoundEffectVolume = UIProgressBar.current.value;
            if (EnableFlag)
            {
                EnableFlag = false;
                return;
            }
            FMODAudioPlayer.SharedInstance().PlaySfxVolume("event:/SFX/UI/UI_SFX_Volume");
        }
        
    }
}
