/*
 * Acts as the app-wide driver component: it registers itself as a static singleton, attaches the
 * other manager components to its own GameObject, and connects the resource hot-update callbacks
 * to base-data loading. Awake fixes the startup order: template proxies first, then language,
 * hot-update, ad and base-data managers, then the hot-update callbacks, orientation,
 * advertising-id request and daily-reward countdown. Static flags such as LoginState, RateUsState
 * and ThirdPartyShare hold state that other code sets and that this class reads later. Each frame,
 * Update turns the Escape key into a close or back action on the top UI panel. The class also
 * handles focus and pause events, screen resolution scaling, screenshot capture and callbacks from
 * native plugins.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class DriverManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and never cleared, so GetSingleton returns null before the component wakes and
    /// IsInitialized reports exactly that.
    /// </summary>
    static DriverManager _instance;
    public float TimeScale;
    public static string MobileDeviceId = "IDFA";


	public static bool RateUsState = false;//app评价标志：false未评价
    public static bool RateUsCancel = false;//app评价取消标志
    public static bool BindFbCancel = false;//app绑定取消标志
	public bool DebugConsoleVisible = false;
    public static bool NewDay = false;
	public static bool LoginState = false;
	public static string PlayerId = string.Empty;
    public static string FacebookUserId;
	public static string HeroUserId;
	public static int OnlineConfigClientVersion;
    public static int OnlineConfigHeroAd;
    public static bool UpdateResourcesComplete;
    public byte[] GameRecordData;
    public int RecordVersion;

	public SERVER_ENVIRONMENT ServerEnvironment;

    public string DeviceIP;
    public string ChannelName;
    /// <summary>
    /// Reused for every countdown tick and emptied at the start of UpdateDailyRewardTime, so each
    /// tick builds its label text in the same buffer.
    /// </summary>
    private System.Text.StringBuilder TimeBuilder = new System.Text.StringBuilder();

    public TimeCountDown CountDown;

    /// <summary>
    /// Looked up by the "settlement" tag the first time a settlement panel needs a refresh, then
    /// kept for later ticks.
    /// </summary>
    public UISettlement Settlement;

    public static int ShowWeekHero = 0;

    public static int ShowWeekHeroRoutte = 0;

    public static bool InitCompleted = false;

	public static bool NetworkingConnected = false;
    private AndroidJavaObject activity;
    /// <summary>
    /// Cached design resolution from the first successful setDesignContentScale run; both stay zero
    /// when the screen is no wider than the design width.
    /// </summary>
    int scaleWidth;
    int scaleHeight;


    public static DriverManager GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        // Assigned before any manager is added, because the components added below may call
        // DriverManager.GetSingleton from their own Awake.
        _instance = this;

        ProxyManager.InitTemplateDataProxy();
        DeviceIP = Network.player.ipAddress;
        ChannelName = Channel();
        UnityEngine.Debug.Log("=================DeviceIP:" + DeviceIP);
        UnityEngine.Debug.Log("=================ChannelName:" + ChannelName);
        this.gameObject.AddComponent<LanguageManager>();

        this.gameObject.AddComponent<ResHotUpdateManager>();
        this.gameObject.AddComponent<AdNetworksManager>();
        //Android&Editor
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            this.gameObject.AddComponent<FyberManager>();
        }
        
        this.gameObject.AddComponent<BaseDataManager>();
        // Base text is loaded before the hot-update manager is initialised, so progress messages
        // from Utility.GetString can already be resolved.
        BaseDataManager.GetSingleton().LoadText();
        // The four callbacks are start, complete, version check and progress; on completion,
        // ResHotUpdateComplete starts the base-data coroutine.
        ResHotUpdateManager.GetSingleton().Init(ResHotUpdateStart, ResHotUpdateComplete, CheckOnlineClientVersion, ResHotUpdateProgress);
        
        //set orientations
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;

        // The delegate is kept in a field and passed to the asynchronous request; IDFAListener
        // later replaces MobileDeviceId with the advertising id.
        advertisementIDFA = IDFAListener;
        Application.RequestAdvertisingIdentifierAsync(advertisementIDFA);

        this.CountDown.Init(GameDefine.DAILY_REWARD_AD_TIME_LIMIT, 1, GameDefine.KEY_DAILY_REWARD_CONSUME, GameDefine.KEY_DAILY_REWARD_STOP_UPDATE);
        // Connects the countdown to two methods: TimeCountDownComplete runs when the countdown
        // finishes, and UpdateDailyRewardTime runs on each update to refresh the timer labels.
        this.CountDown.SetDelegate(this.TimeCountDownComplete, this.UpdateDailyRewardTime);

        if (this.DebugConsoleVisible)
        {
            Debug.developerConsoleVisible = true;
        }
        else
        {
            Debug.developerConsoleVisible = false;
        }

        // This value holds only until the advertising-id callback runs and IDFAListener overwrites
        // it.
        MobileDeviceId = SystemInfo.deviceUniqueIdentifier;
        InitCompleted = true;
        // Runs immediately and then every 300 seconds; calls made before login return early, so
        // the first real sync happens on the first tick after LoginState becomes true.
        InvokeRepeating("SyncUserData", 0, 300);
    }
    #region BDC

    /// <summary>
    /// Sends the user-data request over HTTP without waiting for a reply; nothing happens while
    /// LoginState is false.
    /// </summary>
    public void SyncUserData()
    {
        if (!LoginState)
        {
            UnityEngine.Debug.LogError("BDC同步数据出错，还没有初始完化成，已返回");
            return;
        }
        HttpNetManager.Instance.GetHttpMessage<BDCLogUserData>(PBMessage.MsgType.BDCLogUserDataRequest).SendMessage(false);
        UnityEngine.Debug.LogError("同步成功");
    }

    #endregion

    #region PELTATIA Analytics

    /// <summary>
    /// Returns a constant string, which Awake stores in ChannelName.
    /// </summary>
    public string Channel()
    {
        return "YOUR_CHANNEL_ID";
    }

    #endregion

    #region update

    public void StartHotUpdate()
    {
        // Starts the same launch coroutine that the hot-update manager calls back through
        // CheckOnlineClientVersion.
        CheckOnlineClientVersion();
    }

    public void ResHotUpdateStart()
    {
        Debug.Log("ResHotUpdateStart");
    }

    public void ResHotUpdateComplete()
    {
        Debug.Log("ResHotUpdateComplete");
        // Base data is initialised only after resources have finished updating, so it reads the
        // updated files.
        StartCoroutine(BaseDataManager.GetSingleton().InitBaseData());
    }

    public void CheckOnlineClientVersion()
    {
		StartCoroutine(ResHotUpdateManager.GetSingleton().Launch());
    }

    /// <summary>
    /// Builds the loading text shown by GameStart; a total of zero or progress at or past the total
    /// shows the finished text, and anything else fills the progress string, e.g. 3 of 10 gives
    /// "(3/10)".
    /// </summary>
    public void ResHotUpdateProgress(int process, int total)
    {
        Debug.Log("process:"+process+",total:"+total);
        string text = null;
        if (total == 0)
        {
            text = Utility.GetString(TEXT_DEFINES.ID.GUI_text_282);
        }
        else if (process >=total)
        {
            text = Utility.GetString(TEXT_DEFINES.ID.GUI_text_282);
        }
        else
        {
            text = string.Format(Utility.GetString(TEXT_DEFINES.ID.GUI_text_269),
               "(" + (process >= total ? total : process) + "/" + total + ")");
        }
        
        // The text is dropped when no GameStart instance exists yet.
        if (GameStart.IsInitialized())
        {
            GameStart.GetSingleton().UpdateText(text);
        }

    }
    #endregion

    /// <summary>
    /// Any platform other than iOS, including the editor, reports the Android code 1.
    /// </summary>
    public int GetPlatform()
    {
        switch(Application.platform) {
        case RuntimePlatform.Android:    //安卓
            return 1;
        case RuntimePlatform.IPhonePlayer://IOS
            return 2;
        default:
            return 1;
        }
    }

    /// <summary>
    /// Runs when the daily-reward ad countdown ends: it resets the consumed time, stops updates and
    /// tells every open panel that shows ad availability to refresh.
    /// </summary>
    public void TimeCountDownComplete(int val)
    {
        this.CountDown.ConsumeTime = 0;
        this.CountDown.StopUpdate = true;
        if (UITown.IsInitialized())
        {
            UITown.GetSingleton().UpdateAdAvaliable();
        }
        // The three settlement variants share one UISettlement component, found by tag on first
        // use.
        if (UIPanelManager.Instance.IsUIOpened("UISettlement") || UIPanelManager.Instance.IsUIOpened("UISettlement_fail") || UIPanelManager.Instance.IsUIOpened("UISettlement_endless_mode"))
        {
            if (this.Settlement == null)
            {
                this.Settlement = GameObject.FindGameObjectWithTag("settlement").GetComponent<UISettlement>();
            }
            this.Settlement.UpdateAdAvaliable();
        }
        if (UIFreeCoin.IsInitialized())
        {
            UIFreeCoin.GetSingleton().ShowRounlettePlay();
            UIFreeCoin.GetSingleton().ResetRoulette();
            UIFreeCoin.GetSingleton().CheckAdAvaliable();
        }
    }



    void Update()
    {

        // Back handling begins only after the player data proxy exists and the guide flow has
        // passed step 4, so early tutorial steps ignore Escape.
        if (ProxyManager.playerDataProxy != null && (PlayerDataPrefs.GetSingleton().GetPlayerData().GuideFlowStep > GUIDE_STEP.STEP_4) && Input.GetKeyUp(KeyCode.Escape))
        {
            string topUIName = UIPanelManager.Instance.GetCurTopUIName();

            DebugInfoWindow.GetInstance().DebugString = "Escape:" + topUIName;
            // Each early return below blocks Back while a network wait, a guide flow or a guide
            // arrow is showing, so the player cannot leave a forced step.
            if (UINetConnecting.IsInitialized() && UIPanelManager.Instance.IsUIOpened("UINetConnecting"))
            {
                DebugInfoWindow.GetInstance().DebugString = "UINetConnecting...";
                return;
            }
            if (UIGuideGameFlow.NewCottageGuideFlag)
            {
                return;
            }
            if (UIPanelManager.Instance.IsUIOpened("UIGuideGameFlow"))
            {
                return;
            }
            if (UIBattleMain.IsInitialized() && UIBattleMain.GetSingleton().IsShowGuide())
            {
                Debug.Log("引导不能返回");
                return;
            }
            if (UIMap.IsInitialized() && UIMap.GetSingleton().NewGiftArrow.activeInHierarchy)
            {
                return;
            }
            if (UIBattleEnterPop.IsInitialized() && UIBattleEnterPop.GetSingleton().ObjArrowConfirm.activeInHierarchy)
            {
                return;
            }

            // When a panel is on top, Escape closes or backs out of it through that panel's own
            // handler; unlisted panels are closed generically by name.
            if (!string.IsNullOrEmpty(topUIName))
            {
                if (topUIName == "UIBattle")
                {
					UIBattleMain.GetSingleton().OnClickPause();
                }
                else if (topUIName == "UISettlement_fail" || topUIName == "UISettlement" || topUIName == "UISettlement_endless_mode")
                {
                    // Settlement screens ignore Back and play no sound, since this return skips
                    // the sound effect below.
                    return;
                }
                else if (topUIName == "UICapture")
                {
                    UICapture.GetSingleton().OnClickClose();
                }
                else if (topUIName == "UIRateUs")
                {
                    UIRateUs.GetSingleton().OnClose();
                }
                else if (topUIName == "UIRevive_popup")
                {
                    UIRevivePop.GetSingleton().OnClickBack();
                }
                else if (topUIName == "UIPause")
                {
                    // Resume is skipped while the resume countdown is already running, so Escape
                    // cannot restart it.
                    if (!UIOption.GetSingleton().CountDownProcessing)
                    {
                        UIOption.GetSingleton().OnResume();
                    }
                }
                else if (topUIName == "UIAbout")
                {
                    UIAbout.GetSingleton().Close();
                }
                else if (topUIName == "UIMusicTemple")
                {
                    UIMusicTemple.GetSingleton().Close();
                }
                else if (topUIName == "UIPopup_advertisement")
                {
                    UIFreeCoin.GetSingleton().OnClose();
                }
                else
                {
                    //other ui
                    UIPanelManager.Instance.CloseUI(topUIName);
                }
                // Plays for every handled panel case, including a pause that was ignored because
                // the countdown was running.
                FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Back");
            }
            else
            {
                // With no panel open, Back asks for confirmation and quits only if the player
                // confirms.
                if (UIPanelManager.Instance.OpenUI("UISecondConfirm"))
                {
                    FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
                    UISecondConfirm.GetSingleton().Show(TEXT_DEFINES.ID.GUI_text_293, () =>
                    {
                        Debug.LogError("Quit Game!!!");
                        Utility.Quit();
                    });

                }
            }
        }
    }

    /// <summary>
    /// Formats the remaining time as minutes and seconds only, padding each to two digits; e.g.
    /// tm=5, ts=7 gives "05:07". Any hour value is dropped.
    /// </summary>
    public void UpdateDailyRewardTime(long time)
    {
        this.TimeBuilder.Remove(0, this.TimeBuilder.Length);
        long lBaseData = time;
        int th = 0, tm = 0, ts = 0;
        Utility.GetLocal24HR(lBaseData, out th, out tm, out ts);
        // When the given time yields 00:00:00, the full limit is shown instead of zero.
        if (th == 0 && tm == 0 && ts == 0)
        {
            Utility.GetLocal24HR(GameDefine.DAILY_REWARD_AD_TIME_LIMIT, out th, out tm, out ts);
        }

        if (tm < 10)
        {
            this.TimeBuilder.Append("0");
        }
        this.TimeBuilder.Append(tm).Append(":");
        if (ts < 10)
        {
            this.TimeBuilder.Append("0");
        }
        this.TimeBuilder.Append(ts);

        if (UITown.IsInitialized())
        {
            UITown.GetSingleton().UpdateRoulette(this.TimeBuilder.ToString());
        }
		//UIPopup_advertisement
        if (UIFreeCoin.IsInitialized())
		{
			UIFreeCoin.GetSingleton().LabelTimeCountdown.text = this.TimeBuilder.ToString();
		}
        // Pushes the same label to the roulette on whichever settlement panel is open.
        if (UIPanelManager.Instance.IsUIOpened("UISettlement") || UIPanelManager.Instance.IsUIOpened("UISettlement_fail") || UIPanelManager.Instance.IsUIOpened("UISettlement_endless_mode"))
        {
            if (this.Settlement == null)
            {
                this.Settlement = GameObject.FindGameObjectWithTag("settlement").GetComponent<UISettlement>();
            }
            this.Settlement.Roulette.SetTimeLabel(this.TimeBuilder.ToString());
        }
    }

    #region ios,adv

    Application.AdvertisingIdentifierCallback advertisementIDFA;

    public void IDFAListener(string advertisingId, bool trackingEnabled, string errorMsg)
    {
        MobileDeviceId = advertisingId;
        Debug.Log("DeviceIDFA:" + MobileDeviceId + ",Enable:" + trackingEnabled + ",errorMsg:" + errorMsg);
        // Reports the advertising id under several user-info fields at once.
        GameAnalyticsManager.GetSingleton().PELTATIASetUserInfo("1", MobileDeviceId, "appstore", MobileDeviceId, MobileDeviceId);
    }

    #endregion
    #region Common Manager

    /// <summary>
    /// Adds PlayerDataPrefs separately from AddCommonManagers, so callers control when player data
    /// becomes available.
    /// </summary>
    public void AddPlayerDataPrefs()
    {
        this.gameObject.AddComponent<PlayerDataPrefs>();
    }

    public void AddCommonManagers()
    {
        // The game data proxy is created before the state, battle and operate managers are added,
        // since those components may read it when they wake.
        ProxyManager.InitGameDataProxy();
		this.gameObject.AddComponent<StateManager>();
        this.gameObject.AddComponent<BattleManager>();
        this.gameObject.AddComponent<OperateManager>();
    }



    public void PauseByDelay()
    {
		BattleManager.GetSingleton().PauseAndShowUI();
    }

    /// <summary>
    /// Runs only when focus is regained: it starts an analytics session, pauses an active battle,
    /// checks login rewards and the new-day hero ad, resumes timers and pays the rate-us reward.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            AnalyticsManager.GetSingleton().SessionStart();
            // BeatManager being initialised is the sign that a battle is running, and returning to
            // the app then pauses it and shows the pause UI.
            if (BeatManager.IsInitialized())
            {
                PauseByDelay();
            }

            if (ProxyManager.playerDataProxy != null)
            {
                ProxyManager.playerDataProxy.CheckStartLoginReward();
            }
			if (ProxyManager.playerDataProxy != null)
            {
                if (PlayerGuideManager.GetSingleton().IsGuideFlowEnd())
                {
                    PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
                    if (playerData != null && playerData.NewDay == 1)
                    {
                        HeroAdManager.GetSingleton().ShowHeroAd();
                    }
                }
            }
            if(UITitle.IsInitialized())
            {
                TimeManager.GetSingleton().ResumeRecoverEnergyTime();
                TimeManager.GetSingleton().ResumeDailyRewardTime();
            }
            //app评价
            if (RateUsState == true)
            {
                PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
                if (playerData.RateUsState == 0)
                {
                    ProxyManager.playerDataProxy.AddGoldReard(GameDefine.RATE_US_REWARD_GOLD, "event:/SFX/GoldDrop");
                    playerData.RateUsState = 1;
                    Utility.SaveData();
                }
            }
        }
    }

    /// <summary>
    /// Only the pausing side ends the analytics session; the matching start is in
    /// OnApplicationFocus.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            AnalyticsManager.GetSingleton().SessionEnd();
        }
    }

    /// <summary>
    /// Fits a 1134x750 design area to the screen's aspect ratio by widening or heightening it. E.g.
    /// on 1920x1080, sw is about 1.778, larger than 1.512, so desW = floor(750*1.778) = 1333;
    /// 1333/1920 &lt; 1, so 1333x750 is cached.
    /// </summary>
    public void setDesignContentScale()
    {
        if (scaleWidth == 0 && scaleHeight == 0)
        {
            int resolutionW = UnityEngine.Screen.currentResolution.width;
            int resolutionH = UnityEngine.Screen.currentResolution.height;


            int desW = 1134;
            int desH = 750;

            float aw = (float)desW / (float)desH;
            float sw = (float)resolutionW / (float)resolutionH;
            if (aw < sw)
            {
                desW = Mathf.FloorToInt(desH * sw);
            }
            else if (aw > sw)
            {
                desH = Mathf.FloorToInt(desW / sw);
            }

            float aw1 = (float)desW / (float)resolutionW;
            // Only a design size smaller than the physical width is cached; otherwise nothing is
            // set and the calculation runs again on the next call.
            if (aw1 < 1)
            {
                scaleWidth = desW;
                scaleHeight = desH;
            }
        }

        if (scaleWidth > 0 && scaleHeight > 0)
        {
            // Flips the width's parity before applying: in the 1920x1080 example, 1333 is odd and
            // becomes 1332. The changed value is stored back in the field.
            if (scaleWidth % 2 == 0)
            {
                scaleWidth += 1;
            }
            else
            {
                scaleWidth -= 1;
            }
            UnityEngine.Screen.SetResolution(scaleWidth, scaleHeight, true);
        }
    }
    #endregion

    #region share


    /// <summary>
    /// Waits for the end of the frame so the fully rendered screen can be read, copies it into a
    /// new ARGB32 texture, then writes a PNG to persistent storage.
    /// </summary>
    public IEnumerator CaptureShareInfofScreenShotTexture()
    {
        Debug.LogError("11111111111111111");
        // We should only read the screen buffer after rendering is complete
        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, ARGB32 format
        int width = Screen.width;
        int height = Screen.height;
        tex = new Texture2D(width, height, TextureFormat.ARGB32, false);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, true);
        tex.filterMode = FilterMode.Point;
        tex.Apply();

        // Encode texture into PNG
        byte[] imagebytes = tex.EncodeToPNG();
        // Compression happens after the PNG bytes are taken, so the file comes from the
        // uncompressed pixels.
        tex.Compress(false);

        // Both capture methods write the same file name, so the later capture replaces the earlier
        // file.
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/screencapture.png", imagebytes);


    }

    public IEnumerator CaptureDisplayPanelScreenShotTexture()
    {
        // We should only read the screen buffer after rendering is complete
        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, ARGB32 format
        int width = Screen.width;
        int height = Screen.height;
        tex1 = new Texture2D(width, height, TextureFormat.ARGB32, false);

        // Read screen contents into the texture
        tex1.ReadPixels(new Rect(0, 0, width, height), 0, 0, true);
        tex1.Apply();
        // The panel gets the texture before encoding and compression, and it keeps the same
        // texture object afterwards.
        UICapture.GetSingleton().SetDisplayPanelScreenShotTexture(tex1);

        // Encode texture into PNG
        byte[] imagebytes = tex1.EncodeToPNG();
        tex1.Compress(false);

        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/screencapture.png", imagebytes);
    }



    /// <summary>
    /// Hold the latest capture textures, each replaced by a new texture on its method's next run.
    /// </summary>
    public Texture2D tex;
    public Texture2D tex1;

    #endregion
    /// <summary>
    /// ret must be an integer string, or int.Parse throws; 1 selects the connect-failure message
    /// and any other value the anonymous message, and confirming exits the Facebook manager.
    /// </summary>
    public void ShowLoginTip(string ret)
    {
        int ret_code = int.Parse(ret);
        Utility.ShowPopMessage((ret_code == 1) ? TEXT_DEFINES.ID.FB_CONNECT_fail_msg : TEXT_DEFINES.ID.FB_CONNECT_fail_anonymous, () =>
        {
            FaceBookManager.Instance.Exit();
        });
    }

	#region OnlineConfig

    /// <summary>
    /// Native entry point resolved from the iOS binary; it is called only when running on iPhone.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void RequestUnmengParamOnline(string key);
	public void RequestUnmengParamOnlineRuntime()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
            RequestUnmengParamOnline(GameDefine.VERSION_BUNDLE);
		}
	}

    public void ReceiveErrorMessage(string msg)
    {
        // Only the exact string "QQ" shows a popup; every other message is ignored.
        if (msg == "QQ") 
        {
            UIUtility.PopupConfirm(
                Utility.GetString(TEXT_DEFINES.ID.describe_40),
                null,
                isLongLink: false);
        }
    }
    public static bool ThirdPartyShare = false;
    /// <summary>
    /// Native callback: zero turns third-party sharing off and any other integer turns it on;
    /// non-numeric input makes int.Parse throw.
    /// </summary>
    public void ReceiveUmengOnlineParam(string param)
	{
        ThirdPartyShare = int.Parse(param) == 0 ? false : true;
	}

	#endregion
}
