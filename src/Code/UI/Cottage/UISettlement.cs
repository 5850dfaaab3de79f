/*
 * Drives the end-of-battle settlement screen for success, failure and endless results. Each time
 * it is enabled, it copies the hero's battle counters, record, score and gold into labels and
 * fills the task and loot slots. It then starts coroutines that reveal the item-effect icons, the
 * new-record badge and the loot entries over time. Ad state is pushed into the roulette on enable
 * and about once a second of real time. Back and replay clicks first let the rate-us and bind
 * popups take over, then show a non-reward ad, set the back type and close the panel whose name
 * matches SettlementType.
 */
using Logic;
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using UNetPkg;
using Config;

public class UISettlement : UIPanelBase
{
    /// <summary>
    /// Panel names, one per settlement variant; GetSettlementName picks one by SettlementType so
    /// the back and replay handlers close the matching panel.
    /// </summary>
    public const string UIName = "UISettlement";

    public const string FailUIName = "UISettlement_fail";

    public const string InfinitedUIName = "UISettlement_endless_mode";

    /// <summary>
    /// Selects which panel name is closed, and gates the rate-us and bind prompts, which only
    /// appear for SUCCEED.
    /// </summary>
    public SETTLEMENT_TYPE SettlementType;

    public UILabel maxCombo;

    public UILabel perfect;

    public UILabel good;

    public UILabel miss;

    public UILabel record;

    public UILabel lv;

    public UIButton btn_back;

    public UIButton btn_replay;

    public UIGrid lootGrid;

    public UILabel score;

    public GameObject newobj;

    public UILabel chapter;

    public UILabel LabelGold;

    public UIButton ButtonAd;

    public UIButton ButtonCaptureScreenshot;

    public UIButton btn_fbShare;

    public UIButton ButtonOK;

    public List<UITaskItem> task;

    public List<RewardItem> RewardItemList;

    public GameObject MainPanel;

    public UISprite SpriteItemGoodToPerfect;

    public UISprite SpriteItemGold;

    public UISprite SpriteItemScore;

    public UISprite SPriteItemVIP;

    public TweenScale TweenerGoodToPerfect;

    public TweenScale TweenerItemGold;

    public TweenScale TweenerScore;

    public TweenScale TweenerVIP;

    public UIButton ButtonNoAd;

    public UIButton ButtonQQGroup;

	/// <summary>
	/// Receives the ad state from UpdateAdAvaliable; each of the three state setters skips it when
	/// null.
	/// </summary>
	public RouletteController Roulette;
    public override string GetUIName()
    {
        return UIName;
    }
    /// <summary>
    /// Bound to a native function linked into the player binary itself, as the "__Internal" library
    /// name requires.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void AddQQGroup();

	/// <summary>
	/// Seconds of real time summed by Update; because it uses RealTime rather than scaled time, the
	/// ad poll keeps running while the game is paused.
	/// </summary>
	protected float timeDelta = 0.0f;

    public bool CancelRateUs;

    bool IsAdEffectAvaliable;

    /// <summary>
    /// True between HideElementForCapture and ShowElementForGame.
    /// </summary>
    bool CaptureState;

    /// <summary>
    /// Collects the task ids parsed from the cottage's task string in OnEnable.
    /// </summary>
    List<int> taskIds = new List<int>();

    /// <summary>
    /// When true, Capture shares the saved screenshot once and clears the flag; OnBtnShareClick
    /// sets it again.
    /// </summary>
    public bool FacebookShare = true;
    /// <summary>
    /// Wires click handlers once per object lifetime, while OnEnable does the per-showing refresh.
    /// The share button is optional, so its handler is only added when it is assigned.
    /// </summary>
    void Start()
    {
        btn_back.onClick.Add(new EventDelegate(OnClickBack));

        btn_replay.onClick.Add(new EventDelegate(OnClickRestart));
        ButtonNoAd.onClick.Add(new EventDelegate(OnClickNoAd));
        ButtonQQGroup.onClick.Add(new EventDelegate(OnClickQQGroup));
        if(null != btn_fbShare)
        {
            btn_fbShare.onClick.Add(new EventDelegate(OnBtnShareClick));
        }

        ButtonCaptureScreenshot.onClick.Add(new EventDelegate(OnClickCaptureScreenshot));
        // The language-based visibility set here is overwritten a few lines below by
        // DriverManager.ThirdPartyShare.
        if(LanguageManager.GetSingleton().GetLanguageIndex() == (int)LANGUAGE.CN)
        {
            ButtonQQGroup.gameObject.SetActive(true);
        }
        else
        {
            ButtonQQGroup.gameObject.SetActive(false);
        }

        UpdateNoAdAvaliable();
        UpdateAdAvaliable();
		ButtonQQGroup.gameObject.SetActive (DriverManager.ThirdPartyShare);
        // Hides the remove-ads button again when the no-ads sold-out message arrives.
        MessageDispatcher.AddObserver(UpdateNoAdAvaliable, RSMessageType.NoAdsSoldOut);
		UpdateAdAvaliable ();
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Only ever hides the button; ShowElementForGame is the path that turns it back on.
    /// </summary>
    void UpdateNoAdAvaliable()
    {
        if(PlayerDataPrefs.GetSingleton().GetPlayerData().NoAds == 1)
        {
            ButtonNoAd.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Takes object so any value can be shown, such as the int passed from OnEnable; writes nothing
    /// when LabelGold is unassigned.
    /// </summary>
    public void UpdateGoldLabel(object count)
    {
        if(null != LabelGold)
        {
            LabelGold.text = count.ToString();
        }
    }
    /// <summary>
    /// Runs on every showing, so all labels and slots are rebuilt from the current battle state.
    /// </summary>
    void OnEnable()
    {
		UpdateAdAvaliable ();
        ButtonQQGroup.gameObject.SetActive(DriverManager.ThirdPartyShare);
        Logic.BattleData battleData = OperateManager.GetSingleton().GetHero().GetBattleData();
        perfect.text = battleData.perfect.ToString();
        good.text = battleData.good.ToString();
        miss.text = battleData.miss.ToString();
        maxCombo.text = battleData.maxCombo.ToString();
        //这里应该是修改过的最高记录，而不是原来的最高记录
        int tempRecord = ProxyManager.cottageGameDataProxy.GetCottageRecord();
        record.text = tempRecord.ToString();
        // Stored points are scaled by 100, and integer division truncates; e.g. point 12345 shows
        // as 123. Gold below is scaled the same way.
        int tempScore = battleData.point / 100;
        score.text = tempScore.ToString();
        
        if(null != LabelGold)
        {
            UpdateGoldLabel(BattleManager.GetSingleton().GoldCountInGame / 100);
        }
        


        // The presence of SpriteItemGoodToPerfect decides for all four talent sprites. They are
        // hidden here and revealed by ShowTalentIcon after a second.
        if(null != SpriteItemGoodToPerfect)
        {
            SpriteItemGoodToPerfect.gameObject.SetActive(false);
            SpriteItemGold.gameObject.SetActive(false);
            SpriteItemScore.gameObject.SetActive(false);
            SPriteItemVIP.gameObject.SetActive(false);
            StartCoroutine(ShowTalentIcon());
        }

        // After a loss, the hero's battle counters are reset, but only after their values have
        // already been copied into the labels above.
        if(BattleManager.GetSingleton().GameResult == false)
        {
            OperateManager.GetSingleton().GetHero().GetBattleData().Reset();
        }
        if(null != newobj)
        {
            newobj.SetActive(false);
            // NewRecord is consumed here, so the badge appears only on the first showing after the
            // record was set, half a second later.
            if(BattleManager.GetSingleton().NewRecord == true)
            {
                BattleManager.GetSingleton().NewRecord = false;
                StartCoroutine(ShowNewRecordIcon());
            }
        }

        // Endless and festival battles have no cottage tasks. For other battles the task string is
        // split on commas and the i-th id fills the i-th task row, which is marked done when
        // cottageData.task[i] is positive; e.g. "4,7,9" gives rows with ids 4, 7 and 9.
        if(BattleManager.GetSingleton().CottageBattleState != BattleState.Infinite
            && BattleManager.GetSingleton().CottageBattleState != BattleState.Festival)
        {
            CottageData cottageData = ProxyManager.cottageGameDataProxy.GetCottageData(BattleManager.DifficultyMode);
            CottageTemplate cottageTemp = ProxyManager.cottageDataProxy.GetTemplateById(cottageData.cottageID);
            if(null != cottageTemp)
            {
                string[] taskIDArray = ProxyManager.cottageGameDataProxy.RealTask(cottageTemp).Split(',');
                for(int i = 0; i < task.Count; ++i)
                {
                    int taskId = int.Parse(taskIDArray[i]);
                    taskIds.Add(taskId);
                    task[i].IniteTaskItem(taskId,(cottageData.task[i]>0));
                }

            }
        }


        Hero hero = OperateManager.GetSingleton().GetHero();
        BattleData heroData = hero.GetBattleData();
        int tempItemID = -1;
        int tempItemCount = -1;

        // All reward slots are hidden first. Slot i is then filled from loot entry i, and
        // ShowRewardItem opens the filled slots one at a time.
        for(int i = 0; i < RewardItemList.Count; ++i )
        {
            RewardItemList[i].gameObject.SetActive(false);
        }
        for(int i = 0; i < heroData.lootItems.Count; ++i)
        {
            tempItemID = heroData.lootItems[i].modelId;
            tempItemCount = heroData.lootItems[i].count;
            RewardItemList[i].SetItem(tempItemID, tempItemCount);
        }
         
        StartCoroutine(ShowRewardItem(heroData));
    }
    /// <summary>
    /// Example: with frames of 0.4 s, timeDelta reaches 1.2 on the third frame, the ad state
    /// refreshes, and the sum restarts at 0, dropping the 0.2 overflow.
    /// </summary>
    void Update()
    {
        timeDelta += RealTime.deltaTime;

        if(timeDelta > 1.0f)
        {
            timeDelta = 0.0f;
            UpdateAdAvaliable();
        }
    }
    /// <summary>
    /// Maps player ad data and the global countdown to one of three roulette states. If no ad count
    /// remains, the state is NO_AD_TIME_UP. If the countdown has stopped, it is AD_UPDATE when a
    /// reward-gold ad is available and NO_AD_TIME_UP otherwise. While the countdown runs, it is
    /// NO_AD.
    /// </summary>
    public void UpdateAdAvaliable()
    {
		
		PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
		if(false == data.IsAvaliableAdCount(WAY_OF_WATCH.None))
        {
            NoAdWithTimeUp();
			return;
		}
        if(DriverManager.GetSingleton().CountDown.StopUpdate)
		{
            if(data.IsAdAvaliable(WAY_OF_WATCH.RewardGold, false))
            {
                AdUpdate();                
            }
            else
            {
                NoAdWithTimeUp();
            }
		}
		else
		{
            NoAd();
		}	

    }
    public void AdUpdate()
    {
        if(Roulette != null)
        {
            Roulette.SetState(ROULETTE_STATE.AD_UPDATE);
        }
    }
    public void NoAd()
    {
        if(Roulette != null)
        {
            Roulette.SetState(ROULETTE_STATE.NO_AD);
        }
    }
    public void NoAdWithTimeUp()
    {
        if(Roulette != null)
        {
            Roulette.SetState(ROULETTE_STATE.NO_AD_TIME_UP);
        }
    }
    public void DisableAd()
    {
    }
    public void EnableAd()
    {
    }
    
    /// <summary>
    /// After a one-second delay, plays the pop tween and shows the sprite for each bag cottage item
    /// whose effect is gold, score or good-to-perfect. The VIP sprite is shown for any non-zero VIP
    /// type. Null entries and other effects are skipped, and a repeated effect just replays the
    /// same tween.
    /// </summary>
    public IEnumerator ShowTalentIcon()
    {
        yield return new WaitForSeconds(1.0f);
        ItemTemplate itemTemp;
        for(int i = 0; i < ProxyManager.bagDataProxy.CottageItem.Count; ++i)
        {
            itemTemp = ProxyManager.bagDataProxy.CottageItem[i];
            if(null != itemTemp)
            {
                switch((BagiItemType)(itemTemp.effect))
                {
                    case BagiItemType.GoldAdd:
                        TweenerItemGold.ResetToBeginning();
                        TweenerItemGold.PlayForward();
                        SpriteItemGold.gameObject.SetActive(true);
                        break;
                    case BagiItemType.PointAdd:
                        TweenerScore.ResetToBeginning();
                        TweenerScore.PlayForward();
                        SpriteItemScore.gameObject.SetActive(true);

                        break;
                    case BagiItemType.Good2Perfect:
                        TweenerGoodToPerfect.ResetToBeginning();
                        TweenerGoodToPerfect.PlayForward();
                        SpriteItemGoodToPerfect.gameObject.SetActive(true);
                        break;
                    default:
                        break;
                }
            }
        }
        if(ProxyManager.playerDataProxy.VIPType != 0)
        {
            TweenerVIP.ResetToBeginning();
            TweenerVIP.PlayForward();
            SPriteItemVIP.gameObject.SetActive(true);
        }
    }
    public IEnumerator ShowNewRecordIcon()
    {
        yield return new WaitForSeconds(0.5f);
        newobj.SetActive(true);
    }
    /// <summary>
    /// Opens one filled reward slot every 0.1 s in loot order; e.g. three entries open at about
    /// 0.1, 0.2 and 0.3 s, and the loop ends after the fourth wait. With no loot it ends without
    /// waiting.
    /// </summary>
    public IEnumerator ShowRewardItem(BattleData heroData)
    {
        int index = 0;
        if(0 == heroData.lootItems.Count)
        {
            yield break;
        }
        while(true)
        {
            yield return new WaitForSeconds(0.1f);
            if(index >= heroData.lootItems.Count)
            {
                break;
            }
            RewardItemList[index].Open();
            index++;
        }
        yield break;
    }
    /// <summary>
    /// Skipped for players who bought no-ads or hold diamond VIP. Otherwise it asks BattleManager
    /// to show an ad for this settlement type, then fetches the next interstitial.
    /// </summary>
    public void ShowNonRewardAd()
    {
        if(PlayerDataPrefs.GetSingleton().GetPlayerData().NoAds == 1 || ProxyManager.playerDataProxy.IsDiamondVIP())
        {
            return;
        }
        bool flag = BattleManager.GetSingleton().GetGameResult();
        BattleManager.GetSingleton().ShowVideoAd(SettlementType);
        AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Interstitial, null);

    }
    /// <summary>
    /// Returns true only on a success screen where rate-us was not cancelled, the success count is
    /// a multiple of RATE_US_POPUP_FREQUENCY, and the popup reports it opened; e.g. with a
    /// frequency of 3, counts 3, 6 and 9 qualify. A true result stops the back or replay handler.
    /// </summary>
    public bool PopupRateUs()
    {
        if(SettlementType == SETTLEMENT_TYPE.SUCCEED)
        {
            if(false == DriverManager.RateUsCancel)
            {
                if(ProxyManager.playerDataProxy.PlayerSuccessCountForRateUs % GameDefine.RATE_US_POPUP_FREQUENCY == 0)
                {
                    bool flag = Utility.PopUpRateUs();
                    return flag;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the same success-count gate, but with the configured bind-guide frequency. It is also
    /// skipped for players already bound or who cancelled rate-us or the guide. Otherwise it opens
    /// the guide panel and reports true.
    /// </summary>
    public bool PopupBindFb()
    {
        if(false == ProxyManager.playerDataProxy.IsBindedFB()
            && SettlementType == SETTLEMENT_TYPE.SUCCEED
            && false == DriverManager.RateUsCancel
            && false == DriverManager.BindFbCancel
            && ProxyManager.playerDataProxy.PlayerSuccessCountForRateUs % ProxyManager.dataConfigDataProxy.ShowBindFBGuideFrequence == 0)
        {
            UIPanelManager.Instance.OpenUI("UIBindFBGuide");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Either popup returns early and leaves this panel open, so the player clicks again after
    /// dismissing it. Only then do the ad, back type, panel close and QuitGame follow, in that
    /// order.
    /// </summary>
    void OnClickBack()
    {
        if(PopupRateUs() == true)
        {
            return;
        }
        if(PopupBindFb() == true)
        {
            return;
        }
        ShowNonRewardAd();
        string uiName = GetSettlementName();

        // Endless and festival battles use the endless exit, and every other state returns to the
        // cottage map.
        if( BattleManager.GetSingleton().CottageBattleState == BattleState.Infinite ||
            BattleManager.GetSingleton().CottageBattleState == BattleState.Festival)
        {
            BattleManager.GetSingleton().SetBackType(BACK_TYPE.INFINITE_EXIT);
        }
        else
        {
            BattleManager.GetSingleton().SetBackType(BACK_TYPE.MAP_COTTAGE);
        }

        UIPanelManager.Instance.CloseUI(uiName);
        BattleManager.GetSingleton().QuitGame();
    }
    /// <summary>
    /// Unknown types yield an empty name, which the callers pass straight to CloseUI.
    /// </summary>
    public string GetSettlementName()
    {
        switch(SettlementType)
        {
            case SETTLEMENT_TYPE.SUCCEED:
                return UIName;
                
            case SETTLEMENT_TYPE.FAILED:
                return FailUIName;
                
            case SETTLEMENT_TYPE.INFINITE:
                return InfinitedUIName;
                
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Fills the confirmation dialog only if it opened. The store's localized price is used when it
    /// is non-empty; otherwise the configured price in cents is shown with a USD prefix, e.g.
    /// CurrencyPrice 299 gives "USD 2.99". Confirming calls ConfirmRemoveAd.
    /// </summary>
    void OnClickNoAd()
    {
        
        if(UIPanelManager.Instance.OpenUI("UISecondConfirm"))
        {
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
            ShopTemplate temp = ProxyManager.shopDataProxy.GetTemplateByProductIdentifier("com.lannomex.runmusic.yx.disablead");
            float Price = (float)(temp.CurrencyPrice / 100.0f);
            string PriceString = null;
            string StoreProductPrice = PaymentManager.GetSingleton().GetProductPrice(temp.ProductIdentifier);
            if(StoreProductPrice != string.Empty)
            {
                PriceString =  StoreProductPrice;
            }
            else
            {
                //为了货币符号
                PriceString = "USD " + Price;
            }
            UISecondConfirm.GetSingleton().Show(PriceString, TEXT_DEFINES.ID.describe_39, ConfirmRemoveAd);
        }
    }
    /// <summary>
    /// Starts the purchase of the remove-ads product through the player proxy, and does nothing
    /// when the shop template is not found.
    /// </summary>
    public void ConfirmRemoveAd()
    {
        ShopTemplate temp = ProxyManager.shopDataProxy.GetTemplateByProductIdentifier("com.lannomex.runmusic.yx.disablead");
        if(null != temp)
        {
            Debug.Log(temp.ProductIdentifier);
            ProxyManager.playerDataProxy.Purchase(temp.ProductIdentifier, temp.CurrencyPrice, temp.PropId);
        }
    }
    void OnClickQQGroup()
    {
    }
    void OnClickOK()
    {
        OnClickBack();
    }
    void OnClickAd()
    {
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if(true == data.ShowAdWithIncentivized(WAY_OF_WATCH.FreeCoinWithSettlement))
        {

        }
    }
    /// <summary>
    /// Hides the pause button and the interactive controls so they stay out of the screenshot;
    /// ShowElementForGame reverses this.
    /// </summary>
    void HideElementForCapture()
    {
        UIBattleMain.GetSingleton().HidePauseButton();
        CaptureState = true;
        ButtonNoAd.gameObject.SetActive(false);
        ButtonQQGroup.gameObject.SetActive(false);
        ButtonCaptureScreenshot.gameObject.SetActive(false);
        Roulette.gameObject.SetActive(false);
    }
    /// <summary>
    /// Registered as UICapture's hide callback, so it runs when the capture dialog is closed. It
    /// brings back MainPanel, which Capture hid, and recomputes the ad state. In Chinese the QQ
    /// button ends up following ThirdPartyShare, and in other languages it is hidden.
    /// </summary>
    void ShowElementForGame()
    {
        CaptureState = false;
        ButtonCaptureScreenshot.gameObject.SetActive(true);
        UIBattleMain.GetSingleton().ShowPauseButton();
        MainPanel.SetActive(true);
      
         UpdateAdAvaliable();
        if(LanguageManager.GetSingleton().GetLanguageIndex() == (int)LANGUAGE.CN)
        {
            ButtonQQGroup.gameObject.SetActive(true);
            ButtonQQGroup.gameObject.SetActive(DriverManager.ThirdPartyShare);
        }
        else
        {
            ButtonQQGroup.gameObject.SetActive(false);
        }
        ButtonNoAd.gameObject.SetActive(true);
        Roulette.gameObject.SetActive(true);

    }
    /// <summary>
    /// UICapture is preloaded first, so the restore callback can be registered whenever the
    /// instance already exists. The capture coroutine only starts if the share-info panel actually
    /// opens.
    /// </summary>
    void OnClickCaptureScreenshot()
    {
        UIPanelManager.Instance.PreloadUI(UICapture.UIName);
        HideElementForCapture();
        if(UICapture.IsInitialized())
        {
            UICapture.GetSingleton().SetDelegate(CAPTURE_TYPE.Settlement, null, ShowElementForGame);
        }
        if(UIPanelManager.Instance.OpenUI("UIShareInfo"))
        {
            StartCoroutine(Capture());

        }
    }

    /// <summary>
    /// Waits for DriverManager's capture coroutine to finish, then swaps the share-info panel for
    /// the capture dialog and hides MainPanel. The one-shot share reads the same persistentDataPath
    /// file that UICapture's capture button shares.
    /// </summary>
    public IEnumerator Capture()
    {
        yield return StartCoroutine(DriverManager.GetSingleton().CaptureDisplayPanelScreenShotTexture());
        UIPanelManager.Instance.CloseUI("UIShareInfo");
        MainPanel.SetActive(false);
        UIPanelManager.Instance.OpenUI(UICapture.UIName);

        if (FacebookShare)
        {
            FacebookShare = false;
            Debug.Log("调用facebook分享");
            FaceBookManager.Instance.SharePhoto(Application.persistentDataPath + "/screencapture.png", null);
        }
        
    }
    /// <summary>
    /// Uses the same popup and ad gate as OnClickBack, then picks a back type per battle state,
    /// starts BattleManager.Restart as a coroutine on this object, and closes the panel.
    /// </summary>
    void OnClickRestart()
    {
        if(PopupRateUs() == true)
        {
            return;
        }
        if(PopupBindFb() == true)
        {
            return;
        }
        ShowNonRewardAd();

        bool flag = BattleManager.GetSingleton().GetGameResult();
        switch(BattleManager.GetSingleton().CottageBattleState)
        {
            case BattleState.Infinite:
                BattleManager.GetSingleton().SetBackType(ProxyManager.playerDataProxy.GetBackTypeWithSpecialCottage());
                // In endless mode a pending revive becomes a revive video ad, and the flag is
                // cleared so the ad plays only once.
                if(BattleManager.GetSingleton().ReviveHero == true)
                {
                    Debug.Log("播放一条视频广告啦啦啦!无尽关卡");
                    Utility.PlayVideoAd(WAY_OF_WATCH.Revive);
                    BattleManager.GetSingleton().ReviveHero = false;
                }
                break;
            case BattleState.Festival:
                BattleManager.GetSingleton().SetBackType(ProxyManager.playerDataProxy.GetBackTypeWithSpecialCottage());
                break;
            default:
                BattleManager.GetSingleton().SetBackType(BACK_TYPE.MAP_COTTAGE);
                break;
        }
        StartCoroutine( BattleManager.GetSingleton().Restart());

        string uiName = GetSettlementName();
        UIPanelManager.Instance.CloseUI(uiName);
    }
    /// <summary>
    /// Sets the one-shot share flag again before running the normal capture flow.
    /// </summary>
    void OnBtnShareClick()
    {
        FacebookShare = true;
        OnClickCaptureScreenshot();
    }
}
