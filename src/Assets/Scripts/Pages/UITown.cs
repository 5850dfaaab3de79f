/*
 * Drives the town hub screen: it turns taps on buttons and town buildings into panel openings, and
 * keeps badges, glows and the ad roulette in step with saved player data. Awake publishes the
 * static instance and starts or resumes the roulette countdown. Start wires the button handlers
 * and the three message observers that OnDestroy removes, then does a first refresh. After the
 * guide flow ends, Update repeats that refresh about once per second. OnClickBuilding checks each
 * building against feature gates (IsOpen) and a one-time tip before it prefetches an incentivized
 * ad and opens the target panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UNetPkg;

public class UITown : UIPanelBase
{
    public const string UIName = "UITown";

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetSingleton returns null whenever no town panel
    /// is alive; callers can test IsInitialized first.
    /// </summary>
    private static UITown _instance;
    /// <summary>
    /// Its state is driven only through AdUpdate, NoAd and NoAdWithTimeUp, and Start hides it when
    /// the SETTINGS event is not open.
    /// </summary>
    public RouletteController Roulette;

    public UIButton btn_Chat;
    public UIButton btn_Bag;
    public UIButton btn_Friend;
    public UIButton btn_Activity;
    public UIButton btn_Task;
    public UIButton btn_Settings;

    /// <summary>
    /// Only touched by WarningDisapear, which hides it after half a second.
    /// </summary>
    public GameObject mWarnning;

    public UIButton btn_kt;
    public UIButton btn_facebook;
    public UIButton btn_friend;
    public UIButton ButtonVIP;
    public UIButton btn_mail;
	public UIButton btn_rank;

    public GameObject TweenerDailyRewardEffect;
    public ScrollArrow ScrollArrowItem;
    public UISprite SpriteNewTip;

    public GameObject ObjTweenerVIP;
    public UIButton ButtonMission;
    public GameObject TweenerDailyMissionEffect;

    public GameObject MailTipEffect;

    /// <summary>
    /// While true, CheckScrollGuide returns at once and never shows the scroll arrow.
    /// </summary>
    public bool CheckScrollGuideFlag;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UITown GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    private void Awake()
    {
        _instance = this;

        // The "Roulette" pref works as a first-run marker: on the first Awake it is 0, so the
        // countdown is reset and the marker set to 1; later Awakes skip the reset and only resume,
        // so the countdown carries on across re-created town panels.
        int Rouletteflag = PlayerPrefs.GetInt("Roulette", 0);
        if (Rouletteflag == 0)
        {
            DriverManager.GetSingleton().CountDown.Reset();
            PlayerPrefs.SetInt("Roulette", 1);

        }

        DriverManager.GetSingleton().CountDown.Resume();
    }

    public void UpdateRoulette(string time)
    {
        Roulette.SetTimeLabel(time);
    }

    /// <summary>
    /// Lights the mission effect if any task is finished and has Get false. For example, tasks
    /// [finished with Get false, unfinished] give per = true and all = false, so the effect turns
    /// on. The "all" flag stays true only when no task fails that test, and that includes an empty
    /// task list. In that case the effect still appears when the "missionRewardAll" pref is 0.
    /// </summary>
    public void UpdateDailyMissionAvaliable()
    {
        bool flagMissionRewardAll = true;

        bool flagMissionRewardPer = false;
        List<TaskData> tasks = PlayerDataPrefs.GetSingleton().GetPlayerData().tasks;
        for (int i = 0; i < tasks.Count; i++)
        {
            TaskData task = tasks[i];
            if (task.IsFinished() && !task.Get)
            {
                flagMissionRewardPer = true;
            }
            else
            {
                flagMissionRewardAll = false;
            }
        }

        if (flagMissionRewardPer)
        {
            TweenerDailyMissionEffect.SetActive(true);
        }
        else
        {
            TweenerDailyMissionEffect.SetActive(false);
        }

        if (flagMissionRewardAll)
        {
            int flagAll = PlayerPrefs.GetInt("missionRewardAll", 0);
            if (flagAll == 0)
            {
                TweenerDailyMissionEffect.SetActive(true);

            }
        }
    }

    public void UpdateMailAvaliable()
    {
        // The mail glow mirrors whether MailManager reports any unread mail, so it turns off again
        // on its own once the mail is read.
        MailTipEffect.SetActive(MailManager.Instance.IsHaveMailUnread());
    }

    private void OnDestroy()
    {
        // Clearing the instance and removing exactly the observers added in Start keeps the
        // dispatcher from calling into a destroyed panel.
        _instance = null;
        MessageDispatcher.RemoveObserverWithParam(UpdateKTPlayIconStatus, RSMessageType.KTplayIcon);
        MessageDispatcher.RemoveObserverWithParam(UpdateKTPlayNewTip, RSMessageType.KTPlayShowNewTip);
        MessageDispatcher.RemoveObserver(CheckDailyReward, RSMessageType.Update7DaysReward);
    }

    void Start()
    {
        EventDelegate.Add(btn_Chat.onClick, OnClickChat);
        EventDelegate.Add(btn_Bag.onClick, OnClickBag);        
        EventDelegate.Add(btn_Activity.onClick, OnClickActivity);
        EventDelegate.Add(btn_Task.onClick, this.OnClickTask);
        EventDelegate.Add(btn_Settings.onClick, this.OnClickSetting);
        // The KT button starts hidden and only appears when a KTplayIcon message arrives carrying
        // true.
        btn_kt.gameObject.SetActive(false);
        EventDelegate.Add(btn_facebook.onClick, OnClickFacebook);
        EventDelegate.Add(btn_mail.onClick, OnClickMailBtn);
        EventDelegate.Add(btn_friend.onClick, OnClickFriend);
		EventDelegate.Add(btn_rank.onClick, OnClickRank);           
        EventDelegate.Add(ButtonVIP.onClick, OnClickVIP);
        EventDelegate.Add(ButtonMission.onClick, OnClickMission);

        // These registrations must stay paired with the removals in OnDestroy.
        MessageDispatcher.AddObserverWithParam(UpdateKTPlayIconStatus, RSMessageType.KTplayIcon);
        MessageDispatcher.AddObserverWithParam(UpdateKTPlayNewTip, RSMessageType.KTPlayShowNewTip);
        MessageDispatcher.AddObserver(CheckDailyReward, RSMessageType.Update7DaysReward);

        btn_Chat.GetComponent<UISprite>().red = 0.0f;
        btn_Bag.GetComponent<UISprite>().red = 0.0f;
        btn_Friend.GetComponent<UISprite>().red = 0.0f;
        btn_Task.GetComponent<UISprite>().red = 0.0f;

        // The first refresh is done here because Update waits a full second and does nothing until
        // the guide flow has ended.
        UpdateAdAvaliable();
        CheckDailyReward();
        UpdateDailyMissionAvaliable();

        // This hides the daily reward glow even if CheckDailyReward just showed it. The next
        // CheckDailyReward call, from Update or an Update7DaysReward message, shows it again if
        // the conditions still hold.
        TweenerDailyRewardEffect.SetActive(false);

        // "VipTip" becomes 1 after the first VIP tap, so the VIP glow shows only until the player
        // has opened VIP once.
        int flag = PlayerPrefs.GetInt("VipTip", 0);
        ObjTweenerVIP.SetActive(flag == 1 ? false : true);

        // While the SETTINGS event is closed, the VIP button, the mission button and the roulette
        // are all hidden.
        if (!IsOpen(EVENT_ID.SETTINGS))
        {
            ButtonVIP.gameObject.SetActive(false);
            ButtonMission.gameObject.SetActive(false);
            Roulette.SetState(ROULETTE_STATE.INVISIBLE);
        }

        UpdateMailAvaliable();
    }

    /// <summary>
    /// The message payload must be a boxed bool; a null or another type makes the cast throw.
    /// </summary>
    public void UpdateKTPlayIconStatus(object obj)
    {
        if (btn_kt != null)
        {
            btn_kt.gameObject.SetActive((bool)obj);
        }
    }

    /// <summary>
    /// The new-content tip is forced off while the KT button exists but is inactive or disabled. If
    /// btn_kt is null, the tip simply follows the payload.
    /// </summary>
    public void UpdateKTPlayNewTip(object obj)
    {
        bool isAvaliable = (bool)obj;
        if (btn_kt != null && !btn_kt.isActiveAndEnabled)
        {
            SpriteNewTip.gameObject.SetActive(false);
            return;
        }
        SpriteNewTip.gameObject.SetActive(isAvaliable);
    }

    /// <summary>
    /// Each roulette setter ignores the call when Roulette is unassigned.
    /// </summary>
    public void AdUpdate()
    {
        if (Roulette != null)
        {
            Roulette.SetState(ROULETTE_STATE.AD_UPDATE);
        }
    }

    public void NoAd()
    {
        if (Roulette != null)
        {
            Roulette.SetState(ROULETTE_STATE.NO_AD);
        }            
    }

    public void NoAdWithTimeUp()
    {
        if (Roulette != null)
        {
            Roulette.SetState(ROULETTE_STATE.NO_AD_TIME_UP);
        }
    }

    /// <summary>
    /// Real-time accumulator for the once-per-second refresh. It resets to 0 instead of
    /// subtracting, so the overshoot is dropped: with 0.3 s frames it reaches 1.2 on the fourth
    /// frame, refreshes, and starts again from 0.
    /// </summary>
    float timeDelta = 0;
    public void Update()
    {
        // Until the guide flow ends nothing here runs, not even time accumulation or the scroll
        // guide check.
        if (!PlayerGuideManager.GetSingleton().IsGuideFlowEnd())
        {
            return;
        }

        timeDelta += RealTime.deltaTime;

        if (timeDelta >= 1.0)
        {
            timeDelta = 0;
            UpdateAdAvaliable();

            CheckDailyReward();
            UpdateDailyMissionAvaliable();
            UpdateMailAvaliable();
            // VIP expiry is re-checked on every tick, so an expired VIP affects the next roulette
            // decision in UpdateAdAvaliable.
            ProxyManager.playerDataProxy.CheckVIPExpired();
        }

        // Unlike the refreshes above, this runs every frame.
        CheckScrollGuide();
    }

    public void CheckDailyReward()
    {
        PlayerData Data = PlayerDataPrefs.GetSingleton().GetPlayerData();

        // The glow is wanted only when the data proxy exists, the guide has ended and
        // WatchedDailyRewardAd equals 1. The activeInHierarchy tests avoid calling SetActive when
        // the state already matches.
        if (ProxyManager.playerDataProxy != null && PlayerGuideManager.GetSingleton().IsGuideFlowEnd() && Data.WatchedDailyRewardAd == 1)
        {
            if (!TweenerDailyRewardEffect.activeInHierarchy)
            {
                TweenerDailyRewardEffect.SetActive(true);
            }
        }
        else
        {
            if (TweenerDailyRewardEffect.activeInHierarchy)
            {
                TweenerDailyRewardEffect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Picks the roulette state. If no ad count is left, the state is NO_AD_TIME_UP. If the
    /// countdown has stopped, VIP gives AD_UPDATE, and a non-VIP player gets AD_UPDATE only when a
    /// RewardGold ad is available, otherwise NO_AD_TIME_UP. While the countdown is still running,
    /// the state is NO_AD. For example, a non-VIP player with ads left, a stopped countdown and no
    /// RewardGold ad gets NO_AD_TIME_UP.
    /// </summary>
    public void UpdateAdAvaliable()
    {
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (!data.IsAvaliableAdCount(WAY_OF_WATCH.None))
        {
            NoAdWithTimeUp();
        }
        else if (DriverManager.GetSingleton().CountDown.StopUpdate)
        {
            if (ProxyManager.playerDataProxy.IsActivateVIP())
            {
                AdUpdate();
            }
            else
            {
                if (data.IsAdAvaliable(WAY_OF_WATCH.RewardGold))
                {
                    AdUpdate();
                }
                else
                {
                    NoAdWithTimeUp();
                }
            }
        }
        else
        {
            NoAd();
        }
    }

    /// <summary>
    /// Refreshes the badges whenever the panel is re-enabled. Unity calls OnEnable before Start, so
    /// on first show these three checks run twice. Mail is not refreshed here.
    /// </summary>
    public void OnEnable()
    {
        UpdateAdAvaliable();
        CheckDailyReward();
        UpdateDailyMissionAvaliable();
    }

    public void CheckScrollGuide()
    {
        if (CheckScrollGuideFlag)
        {
            return;
        }

        // The arrow is shown only after the guide flow ends while GuidePlayComplete is still
        // false, the arrow reports Open and the map panel is closed. This method never hides it
        // again.
        if (PlayerGuideManager.GetSingleton().IsGuideFlowEnd() && !PlayerDataPrefs.GetSingleton().GetPlayerData().GuidePlayComplete)
        {
            if (ScrollArrowItem.Open && !UIPanelManager.Instance.IsUIOpened("UIMap"))
            {
                ScrollArrowItem.gameObject.SetActive(true);
                ScrollArrowItem.enabled = true;
            }
        }
    }

    void OnClickCommonMode()
    {
        // During the guide, taps are ignored until the map move has finished; after that the map
        // tab is locked and the guide moves on one step before the map opens.
        if (PlayerGuideManager.GetSingleton().IsGuideFlowRunning())
        {
            if (!UIGuideGameFlow.GetSingleton().MapMoveComplete)
            {
                return;
            }

            UIMap.GetSingleton().LockTab();
            StartCoroutine(UIGuideGameFlow.GetSingleton().NextStep());
        }

        UIUtility.OpenUIMap();
    }

    public void OnClickUnlimitedMode()
    {

        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Infinite Entry");

        // The enter type is set before the popup opens. The cottage ID is passed only if OpenUI
        // reports success, because UIUnlimitedPop.GetSingleton is used right after.
        ProxyManager.playerDataProxy.SetEnterType(ENTER_TYPE.INFINITE);
        if (UIPanelManager.Instance.OpenUI("UIPlot_popup"))
        {
            AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "shopfree");
            UIUnlimitedPop.GetSingleton().SetCottageID(GameDefine.INFINITE_COTTAGE_ID);
        }
    }

    void OnClickChat()
    {
        ShowWarnning();
    }

    void OnClickFriend()
    {
        UIPanelManager.Instance.OpenUI("UIFriend");
    }

    void OnClickActivity()
    {
        // The daily bonus panel is gated on DAILY_REWARD, and the ad is prefetched before the
        // panel opens.
        if (!IsOpen(EVENT_ID.DAILY_REWARD))
        {
            return;
        }
        AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "dailybonus");
        UIPanelManager.Instance.OpenUI("UIPopup_dailybonus");
    }

    void OnClickTask()
    {
        ShowWarnning();
    }

    void OnClickMission()
    {
        // Missions share the SETTINGS gate that Start uses to hide this button.
        if (!IsOpen(EVENT_ID.SETTINGS))
        {
            return;
        }
        AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "dailymission");
        UIPanelManager.Instance.OpenUI("UIPopup_daily_mission");
    }

    void OnClickVIP()
    {
        if (!IsOpen(EVENT_ID.SETTINGS))
        {
            return;
        }

        // Saving "VipTip" = 1 and hiding the glow makes the VIP hint a one-time prompt that Start
        // also respects.
        int flag = PlayerPrefs.GetInt("VipTip", 0);
        if (flag == 0)
        {
            PlayerPrefs.SetInt("VipTip", 1);
        }
        if (ObjTweenerVIP.activeInHierarchy)
        {
            ObjTweenerVIP.SetActive(false);
        }

        // Android and the Windows editor use the Android popup, after first requesting VIP status;
        // every other platform plays the VIP sound and opens the default popup.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            ProxyManager.playerDataProxy.RequestCheckVIPMsg(true);
            UIPanelManager.Instance.OpenUI("UIPopup_vip_android");
        }
        else
        {
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Open_VIP", false, false, false, 120);
            UIPanelManager.Instance.OpenUI("UIPopup_vip");
        }
    }

    void OnClickBag()
    {
        ShowWarnning();
    }

    /// <summary>
    /// Gated on SETTINGS like the other social buttons before it shows the KTPlay view.
    /// </summary>
    void OnClickKT()
    {
        if (!IsOpen(EVENT_ID.SETTINGS))
        {
            return;
        }
        Debug.Log("facebook");
        KTPlayManager.GetSingleton().Show();
    }

    void OnClickFacebook()
    {
        if (!IsOpen(EVENT_ID.SETTINGS))
        {
            return;
        }
        UIPanelManager.Instance.OpenUI("UIPopup_facebook");
    }

    void OnClickMailBtn()
    {
        UIPanelManager.Instance.OpenUI("UIMail");
    }

    void OnClickFacebookLike()
    {
    }


    void OnClickSetting()
    {
        if (!IsOpen(EVENT_ID.SETTINGS))
        {
            return;
        }
        UIPanelManager.Instance.OpenUI("UIPopup_options");
    }

    void OnClickShop()
    {
        UIPanelManager.Instance.OpenUI("UIShop");
    }

    void OnClickSmith()
    {
        ShowWarnning();
    }

    void OnClickLib()
    {
        UIPanelManager.Instance.OpenUI("UIMusicTemple");
    }

    void OnClickAchievement()
    {
        UIPanelManager.Instance.OpenUI("UIAchievement");
    }

    void OnClickArena()
    {
        ShowWarnning();
    }

    void OnClickAltar()
    {
        UIPanelManager.Instance.OpenUI("UIHeroAltar");
    }

    void OnClickRank()
    {
        if (!IsOpen(EVENT_ID.SETTINGS))
        {
            return;
        }
        UIPanelManager.Instance.OpenUI("UIRank");
    }

    /// <summary>
    /// Same flow as OnClickUnlimitedMode but with a caller-chosen cottage and enter type, and with
    /// no ad prefetch.
    /// </summary>
    public void OpenEventActivityCottage(int cottageId, ENTER_TYPE type)
    {
        Debug.Log("OpenEventActivityCottage:" + cottageId);
        ProxyManager.playerDataProxy.SetEnterType(type);
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/Open Thanksgiving Level");
        if (UIPanelManager.Instance.OpenUI("UIPlot_popup"))
        {
            UIUnlimitedPop.GetSingleton().SetCottageID(cottageId);
        }
    }

    /// <summary>
    /// Each case first checks its feature gate and returns silently if closed. Several cases also
    /// have a one-time tip: the first tap shows an alert, sets the data flag, hides the tip, saves
    /// and returns, so the target opens only from the second tap on.
    /// </summary>
    public void OnClickBuilding(TownElementType type)
    {
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
        switch (type)
        {
            case TownElementType.Arena:
                OnClickArena();
                break;
            case TownElementType.MusicLib:
                if (!IsOpen(EVENT_ID.MUSIC_BANK))
                {
                    return;
                }
                OnClickLib();
                break;
            case TownElementType.EventActivities:
                // Event activities use the MUSIC_BANK gate, the same one as the music library.
                if (!IsOpen(EVENT_ID.MUSIC_BANK))
                {
                    return;
                }
                AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "oldeventlevel");
                UIPanelManager.Instance.OpenUI("UIEvent");
                break;
            case TownElementType.Rank:
                OnClickRank();
                break;
            case TownElementType.EventLatestActivity:
                // The Thanksgiving tip is shown only if the tip exists and is available.
                // Otherwise, or once the flag is set, the tap sends the activity list request.
                if (!data.TipsEventThanksgiving)
                {
                    TipsItem tipsItem = TipsManager.GetSingleton().GetTip(TIPS_TYPE.EVENT_THANKSGIVING);
                    if (tipsItem != null && tipsItem.Avaliable)
                    {
						FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/Open Thanksgiving Level");
                        UIUtility.ShowTextAlert(TEXT_DEFINES.ID.describe_38);
                        data.TipsEventThanksgiving = true;
                        TipsManager.GetSingleton().SetTipsVisible(TIPS_TYPE.EVENT_THANKSGIVING, false);
                        Utility.SaveData();
                        return;
                    }
                }
                HttpNetManager.Instance.GetHttpMessage<SpecialCottageMsg>(PBMessage.MsgType.ActivityListReq).SendMessage(true);
                break;
            case TownElementType.Shop:
                if (!IsOpen(EVENT_ID.SHOP))
                {
                    return;
                }
                // The shop discount is requested before the tip check, so even the first tap that
                // only shows the tip sends it.
                ProxyManager.playerDataProxy.RequestShopDiscount();
                if (!data.TipsShop)
                {
                    UIUtility.ShowTextAlert(TEXT_DEFINES.ID.IDC_shop);
                    data.TipsShop = true;
                    TipsManager.GetSingleton().SetTipsVisible(TIPS_TYPE.SHOP, false);
                    Utility.SaveData();
                    return;
                }
                AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "shopfree");
                OnClickShop();
                break;
            case TownElementType.Smith:
                OnClickSmith();
                break;
            case TownElementType.Achievement:
                if (!IsOpen(EVENT_ID.ACHIEVEMENT))
                {
                    return;
                }
                ShowWarnning();
                break;
            case TownElementType.Altar:
                if (!IsOpen(EVENT_ID.HERO_SELECT))
                {
                    return;
                }
                ProxyManager.playerDataProxy.RequestShopDiscount();
                // When a map panel exists with LockBackDark set, the tap is dropped after the
                // discount request has already gone out.
                if (UIMap.IsInitialized() && UIMap.GetSingleton().LockBackDark)
                {
                    return;
                }
                if (!data.TipsHeroSelect)
                {
                    UIUtility.ShowTextAlert(TEXT_DEFINES.ID.IDC_hero_select_desc);
                    data.TipsHeroSelect = true;
                    TipsManager.GetSingleton().SetTipsVisible(TIPS_TYPE.HERO_SELECT, false);
                    Utility.SaveData();
                    return;
                }
                AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "herostry");
                OnClickAltar();
                break;
            case TownElementType.CommonMode:
                if (!IsOpen(EVENT_ID.NORMAL_LEVEL))
                {
                    return;
                }
                // EnterByClick is set before the map opens through OnClickCommonMode.
                UIMap.EnterByClick = true;
                AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "shopfreeitem");
                OnClickCommonMode();
                break;
            case TownElementType.UnlimitedMode:
                if (!IsOpen(EVENT_ID.INFINITE_LEVEL))
                {
                    return;
                }
                if (!data.TipsInfiniteLevelFlag)
                {
                    TipsItem tipsItem = TipsManager.GetSingleton().GetTip(TIPS_TYPE.INFINITE_LEVEL);
                    if (tipsItem != null && tipsItem.Avaliable)
                    {
                        UIUtility.ShowTextAlert(TEXT_DEFINES.ID.IDC_infinite_level);
                        data.TipsInfiniteLevelFlag = true;
                        TipsManager.GetSingleton().SetTipsVisible(TIPS_TYPE.INFINITE_LEVEL, false);
                        Utility.SaveData();
                        return;
                    }
                }
                // The infinite mode needs its chapter unlocked on EASY. If it is locked, the
                // unlock template's desc must hold an integer text ID, because int.Parse throws
                // otherwise, and that text is shown in a confirm popup.
                bool unlocked = ProxyManager.cottageGameDataProxy.HasChapterUnlock(DIFFICULTY_MODE.EASY, GameDefine.INFINITE_COTTAGE_ID);
                if (!unlocked)
                {
                    UnlockTemplate ut = ProxyManager.unlockTemplateProxy.GetTemplate(UnlockType.Chapter, GameDefine.INFINITE_COTTAGE_ID);
					FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
                    UIUtility.PopupConfirm(Utility.GetString((TEXT_DEFINES.ID)(int.Parse(ut.desc))));
                    return;
                }
                ProxyManager.playerDataProxy.RequestShopDiscount();
                AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "shopfree");
                OnClickUnlimitedMode();
                break;
        }
    }

    /// <summary>
    /// Every feature without a screen lands here; it opens the coming-soon panel and does not touch
    /// mWarnning.
    /// </summary>
    public void ShowWarnning()
    {
        UIPanelManager.Instance.OpenUI("UIComingSoon");
    }

    IEnumerator WarningDisapear()
    {
        // WaitForSeconds uses scaled time, so a paused time scale delays the hide.
        yield return new WaitForSeconds(0.5f);
        mWarnning.SetActive(false);
    }
}
