/*
 * Drives the pre-battle popup for the selected cottage. Each time the popup is enabled,
 * InitBattleInfo reads the cottage data and template to fill the task items, the stage label and
 * the cost panels. For a chapter's sixth cottage it also starts a jingle that pauses map music
 * until Update sees the jingle finish. Item slot clicks go through OnClickItem to either the item
 * chooser or an unlock confirmation, and the chooser answers through the CottageItemConfirm
 * message into ConfirmItemUse, which relies on the slot stored by the last click. OnEnter charges
 * power or gold, then records analytics and switches the game state to battle; it may instead
 * divert once to a power guide. Close restores slot sprites, clears pending item use and resumes
 * any paused audio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using UNetPkg;

public class UIBattleEnterPop : UIDialogBase
{
    public const string UIName = "UITarget_plot";
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetSingleton returns null outside that span, which
    /// is what IsInitialized reports.
    /// </summary>
    static UIBattleEnterPop _instance;
    public UIButton close;
    public UIButton enter;
    public UILabel gold;
    public UILabel money;
    /// <summary>
    /// Filled in step with TaskByMusic by InitBattleInfo using the same index, so TaskByMusic must
    /// be at least as long as task, and the template's task string must supply that many
    /// comma-separated ids.
    /// </summary>
    public List<UITaskItem> task;
    public List<UITaskItem> TaskByMusic;

    /// <summary>
    /// Slot widgets indexed by their UDID: items[0] needs no unlock, while items[1] and items[2]
    /// depend on player item slots 0 and 1.
    /// </summary>
    public List<UIItem> items;

    public UIGrid itemGrid;
    public UISprite powerReduce;

    public UIButton choose;

    public GameObject BackDark;

    public UILabel LabelStage;

    //箭头指引阶段
    public GameObject ObjArrow;
    public GameObject ObjArrowConfirm;
    //当前选择的道具
    public int CurrentChooseItemId;


    public GameObject PanelPower;
    public GameObject PanelFree;
    public GameObject PanelGold;
    public UILabel LabelGoldExpend;

    public GameObject PanelNoramlCottage;
    public GameObject PanelMusicCottage;

    /// <summary>
    /// Copied from the cottage data in InitBattleInfo; ResumeEnvrionmentAudio derives the chapter
    /// from it, so it must be set before Close or Update resume audio.
    /// </summary>
    public int CurrentCottageId;

    /// <summary>
    /// Cleared and refilled on every UpdateStateLabel call instead of being recreated; set to null
    /// in OnDestroy.
    /// </summary>
    public StringBuilder CottageStrBuilder = new StringBuilder();


    /// <summary>
    /// True while the music-cottage jingle plays with map audio paused; both Update and Close clear
    /// it after resuming audio, so the resume happens only once.
    /// </summary>
    public bool BeginPlayLevelAudio = false;
    public string MusicClipAudioName;

    /// <summary>
    /// Last clicked slot; ConfirmUnlockSlot reads its unlock price and UDID after the confirmation
    /// dialog answers.
    /// </summary>
    public UIItem currentItem;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIBattleEnterPop GetSingleton()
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
        // Publishes this popup for GetSingleton as soon as it is created.
        _instance = this;
    }

    void Start()
    {
        EventDelegate.Add(close.onClick, OnClose);
        EventDelegate.Add(enter.onClick, OnEnter);

        UIEventListener.Get(BackDark).onClick = OnBack;

        // Called once directly because the GoldOrMoneyChange observer only fires on later changes.
        UpdateCost();
        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.AddObserverWithParam(ConfirmItemUse, RSMessageType.CottageItemConfirm);

        for (int i = 0; i < items.Count; ++i)
        {
            items[i].actionCallBack = OnClickItem;
        }

        ObjArrow.SetActive(false);
        ObjArrowConfirm.SetActive(false);

        // Unlock prices for the two lockable slots, 2500 for items[1] and 8000 for items[2].
        items[1].SetSlotPrice(2500);
        items[2].SetSlotPrice(8000);
        PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();

        // Player slot indices are one lower than item indices: player slot 0 unlocks items[1] and
        // slot 1 unlocks items[2].
        if (player.IsUnlockItemSlot(0))
        {
            items[1].Unlock();
        }

        if (player.IsUnlockItemSlot(1))
        {
            items[2].Unlock();
        }
    }

    /// <summary>
    /// Waits the given seconds before showing the guide arrow; because the coroutine runs on this
    /// component, deactivating the popup first stops it.
    /// </summary>
    public IEnumerator ShowItemArrowByDelay(float duration)
    {
        yield return new WaitForSeconds(duration);
        ObjArrow.SetActive(true);
    }

    public void ShowItemArrow(float duration)
    {
        StartCoroutine(ShowItemArrowByDelay(duration));
    }

    public void UpdateStateLabel()
    {
        CottageStrBuilder.Remove(0, CottageStrBuilder.Length);

        int cottageID = ProxyManager.cottageGameDataProxy.CottageID;
        // The id is split as chapter times 1000 plus cottage number, e.g. 3004 gives "3-4", while
        // 2006 gives "2-?" because cottage 6 is shown as a question mark.
        int chapter = cottageID / 1000;
        int cottage = cottageID % 1000;

        CottageStrBuilder.Append(chapter).Append("-");
        CottageStrBuilder.Append(cottage == 6 ? "?" : cottage.ToString());

        LabelStage.text = CottageStrBuilder.ToString();
    }


    /// <summary>
    /// Returns the template id currently placed in a slot, which is -1 after ConfirmItemUse has
    /// reset that slot.
    /// </summary>
    public int GetItemTemplateId(int chooseItemId)
    {
        return items[chooseItemId].mID;
    }

    void OnClose()
    {
        Close();
    }

    void OnBack(GameObject obj)
    {
        Close();
    }

    /// <summary>
    /// Shared by the close button and the dark backdrop.
    /// </summary>
    void Close()
    {
        // Does nothing while the PLOT_CLOSE event is not open.
        if (!IsOpen(EVENT_ID.PLOT_CLOSE))
        {
            return;
        }

        //恢复显示
        PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();
        // Restores the unselected sprites, but only on slots the player has unlocked.
        items[0].btn.normalSprite = "btn_target_plot02";
        items[0].btn.pressedSprite = "btn_target_plot_d";



        if (player.IsUnlockItemSlot(0))
        {
            items[1].btn.normalSprite = "btn_target_plot02";
            items[1].btn.pressedSprite = "btn_target_plot_d";
        }

        if (player.IsUnlockItemSlot(1))
        {
            items[2].btn.normalSprite = "btn_target_plot02";
            items[2].btn.pressedSprite = "btn_target_plot_d";
        }

        // A null choice is posted to CottageItemChoose listeners; ClearDelayUse pairs with the
        // IsDelayUseClear check that decides in InitBattleInfo whether slots are reset on the next
        // open.
        MessageDispatcher.PostMessageWithParam(RSMessageType.CottageItemChoose, null);

        ProxyManager.bagDataProxy.ClearDelayUse();

        // Resumes what InitBattleInfo paused and stops the jingle; clearing the flag keeps Update
        // from resuming a second time.
        if (BeginPlayLevelAudio)
        {
            FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
            ResumeEnvrionmentAudio();

            FMODAudioPlayer.SharedInstance().StopAudioEffect(MusicClipAudioName);
            BeginPlayLevelAudio = false;
        }

        UIPanelManager.Instance.CloseUI(UIName);
    }


    public void ResumeEnvrionmentAudio()
    {
        // The map ambience arrays are indexed by chapter minus one, e.g. cottage 4002 gives
        // chapter 4 and element 3.
        int chapter = CurrentCottageId / 1000;
        FMODAudioPlayer.SharedInstance().ResumeAudioEffect(GameDefine.AUDIO_EVENT_MAP_BG_EFFECT_LOOP[chapter - 1]);
        FMODAudioPlayer.SharedInstance().ResumeAudioEffect(GameDefine.AUDIO_EVENT_MAP_BG_EFFECT_ONE[chapter - 1]);
    }


    public void OnEnter()
    {
        if (!IsOpen(EVENT_ID.PLOT_START))
        {
            return;
        }

        // Runs on the first entry after the guide is complete: it clears the flag, opens all event
        // locks and reports guide completion, so it fires once.
        if (PlayerDataPrefs.GetSingleton().GetPlayerData().GuidePlayComplete)
        {
            PlayerDataPrefs.GetSingleton().GetPlayerData().GuidePlayComplete = false;
            EventLockerManager.GetSingleton().OpenAll();
            AnalyticsManager.GetSingleton().OnEventCompleteGuide();
        }

        CottageData cottageInfo = ProxyManager.cottageGameDataProxy.GetCottageData(BattleManager.DifficultyMode);
        CottageTemplate template = ProxyManager.cottageDataProxy.GetTemplateById(cottageInfo.cottageID);
        int type = ProxyManager.cottageGameDataProxy.GetExpendType(template);
        // goldcost starts equal to expend so a gold cottage is charged that amount, unless the VIP
        // check below sets it to 0.
        int expend = ProxyManager.cottageGameDataProxy.RealExpend(template);
        int goldcost = expend;
        bool isMusicCottage = cottageInfo.cottageID % 1000 == 6;

        //extern power
        BattleManager.GetSingleton().PowerNeed = expend;

        switch ((EXPEND_TYPE)type)
        {
            case EXPEND_TYPE.POWER:
                // Power is only checked here; it is deducted later by PowerChange. A shortage
                // shows an alert whose callback opens the energy potion popup.
                if (ProxyManager.playerDataProxy.HasEnoughPower(expend) == false)
                {
					UIUtility.ShowTextAlert(TEXT_DEFINES.ID.IDC_no_enough_power, CallBackNoEnoughPower, 0, false);
                    FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_no_energy");
                    return;
                }

                break;
            case EXPEND_TYPE.GOLD:
                // Zeroing expend means no power is deducted and the power guide below is skipped
                // for gold cottages; a failed ProcessCost aborts entry.
                expend = 0;

                if (ProxyManager.playerDataProxy.IsActivateVIP())
                {
                    goldcost = 0;
                }

                if (!ProxyManager.playerDataProxy.ProcessCost(PriceType.Gold, goldcost))
                {
                    return;
                }

                break;
        }

        if (expend != 0)
        {
            // On the first power-costing entry, the guide popup opens and the PlayerPrefs key is
            // stored as "1". That entry is abandoned before anything is charged, so the player
            // must press enter again.
            int guidePower = int.Parse(PlayerPrefs.GetString(GameDefine.PREFS_KEY_GUIDE_POWER, "0"));
            if (guidePower == 0)
            {
                FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
                UIPanelManager.Instance.OpenUI("UIGuidePower");
                guidePower = 1;
                PlayerPrefs.SetString(GameDefine.PREFS_KEY_GUIDE_POWER, guidePower.ToString());
                return;
            }
        }

        GameAnalyticsManager.GetSingleton().PELTATIAOnPlayerStageStart("1", ProxyManager.cottageGameDataProxy.CottageID.ToString(), "1");
        GameAnalyticsManager.GetSingleton().OnMissionBegin(ProxyManager.cottageGameDataProxy.CottageID.ToString());

        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Press_to_start");

        AnalyticsManager.GetSingleton().StartLevel(ProxyManager.cottageGameDataProxy.CottageID.ToString());

        // The popup is closed before power is deducted and the state changes.
        UIPanelManager.Instance.CloseUI(UIName);
        ProxyManager.playerDataProxy.PowerChange(expend, false);

        FMODAudioPlayer.SharedInstance().StopAudioEffect(string.Empty);

        

        // The guide cottage is left out of play analytics; the difficulty label is one of two
        // fixed strings, picked by HARD versus any other mode.
        if (ProxyManager.cottageGameDataProxy.CottageID != GameDefine.GUIDE_COTTAGE_ID)
        {
            string difficulty = BattleManager.DifficultyMode == DIFFICULTY_MODE.HARD ? "困难" : "简单";
            GameAnalyticsManager.GetSingleton().OnPlayGameTimes("ID", ProxyManager.cottageGameDataProxy.CottageID.ToString(), "难度", difficulty);
            GameAnalyticsManager.GetSingleton().OnCottage(ProxyManager.cottageGameDataProxy.CottageID, "难度", difficulty);
        }

        // Records the play for this cottage and difficulty before the switch to battle.
        ProxyManager.playerDataProxy.PlayedCottage(ProxyManager.cottageGameDataProxy.CottageID, BattleManager.DifficultyMode);

        Debug.LogError("QHT::" + ProxyManager.cottageGameDataProxy.CottageID);
        AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized);

        // The state change comes last, after all charging and bookkeeping.
        StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_BATTLE);
    }

    public void CallBackNoEnoughPower(object data)
    {
        UIPanelManager.Instance.OpenUI("UIEnergy_potionPOP");
    }

    /// <summary>
    /// Refreshes the gold label on each gold or money change message; the money label is hidden on
    /// every refresh.
    /// </summary>
    void UpdateCost()
    {
        gold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();
        money.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Both observers are removed here, matching the two added in Start.
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.RemoveObserverWithParam(ConfirmItemUse, RSMessageType.CottageItemConfirm);

        _instance = null;
        CottageStrBuilder = null;
    }

    /// <summary>
    /// All content is rebuilt each time the popup is shown, and the guide arrow appears only while
    /// GuidePlayComplete is still set.
    /// </summary>
    void OnEnable()
    {
        InitBattleInfo();

        if (PlayerDataPrefs.GetSingleton().GetPlayerData().GuidePlayComplete)
        {
            ShowItemArrow(0.8f);
        }

        if (UIMap.GetSingleton().mCurrentStage != null)
        {
            UIMap.GetSingleton().mCurrentStage.ResetScrollData();
        }
    }

    void InitBattleInfo()
    {
        CottageData cottageInfo = ProxyManager.cottageGameDataProxy.GetCottageData(BattleManager.DifficultyMode);
        CottageTemplate template = ProxyManager.cottageDataProxy.GetTemplateById(cottageInfo.cottageID);
        // A chapter's sixth cottage is a music cottage unless Utility.ExceptCottageId excludes it,
        // e.g. 2006 qualifies when it is not excepted.
        bool isMusicCottage = cottageInfo.cottageID % 1000 == 6 && !Utility.ExceptCottageId(cottageInfo.cottageID);
        CurrentCottageId = cottageInfo.cottageID;

        // Entry i of the split task string is paired with cottageInfo.task[i], passed as true when
        // positive. For example, "11,12,13" with task values {1,0,0} flags only the first item.
        string[] tasks = ProxyManager.cottageGameDataProxy.RealTask(template).Split(new char[] { ',' });

        for (int i = 0; i < task.Count; ++i)
        {
            task[i].IniteTaskItem(int.Parse(tasks[i]), cottageInfo.task[i] > 0, isMusicCottage);
            TaskByMusic[i].IniteTaskItem(int.Parse(tasks[i]), cottageInfo.task[i] > 0, isMusicCottage);
        }

        UpdateStateLabel();

        // Slot contents are reset only when the bag proxy reports no delayed item use.
        if (ProxyManager.bagDataProxy.IsDelayUseClear())
        {
            ResetAll();
        }

        //显示价格
        int expend = ProxyManager.cottageGameDataProxy.RealExpend(template);

        // Only expends 1 to 3 have a digit sprite; any other value leaves the previous sprite in
        // place.
        switch (expend)
        {
            case 1:
                powerReduce.spriteName = "number_plot_01";
                break;
            case 2:
                powerReduce.spriteName = "number_plot_02";
                break;
            case 3:
                powerReduce.spriteName = "number_plot_03";
                break;
        }

        bool isFreeAd = false;
        // Easy-mode cottages up to 1004 show the free panel instead of the power panel, e.g. 1003
        // on easy shows PanelFree, while 1005 or 1003 on hard shows PanelPower. Only the displayed
        // panel is chosen here.
        if (BattleManager.DifficultyMode == DIFFICULTY_MODE.EASY && cottageInfo.cottageID <= 1004)
        {
            isFreeAd = true;
        }

        int expenditureType = ProxyManager.cottageGameDataProxy.GetExpendType(template);

        switch ((EXPEND_TYPE)expenditureType)
        {
            case EXPEND_TYPE.GOLD:

                PanelPower.SetActive(false);
                PanelFree.SetActive(false);
                PanelGold.SetActive(true);


                int expendGold = ProxyManager.cottageGameDataProxy.RealExpend(template);
                // Shows the gold amount with a minus sign, replaced by a fixed text for VIP
                // players, who are charged 0 gold in OnEnter.
                LabelGoldExpend.text = "- " + expendGold;

                if (ProxyManager.playerDataProxy.IsActivateVIP())
                {
                    LabelGoldExpend.text = Utility.GetString(TEXT_DEFINES.ID.GUI_text_287);
                }

                break;
            case EXPEND_TYPE.POWER:

                PanelPower.SetActive(true);
                PanelFree.SetActive(false);
                PanelGold.SetActive(false);

                if (isFreeAd)
                {
                    expenditureType = (int)EXPEND_TYPE.PLY; ;
                    PanelPower.SetActive(false);
                    PanelFree.SetActive(true);
                    PanelGold.SetActive(false);
                }

                break;
        }

        // The normal panel is the default, and a music cottage swaps it for the music panel.
        PanelMusicCottage.SetActive(false);
        PanelNoramlCottage.SetActive(true);

        if (isMusicCottage)
        {
            PanelMusicCottage.SetActive(true);
            PanelNoramlCottage.SetActive(false);

            // Set before audio is paused so that Update and Close know they must resume it.
            BeginPlayLevelAudio = true;

            int chapter = cottageInfo.cottageID / 1000;
            // The event path is built from the chapter and 6, e.g. chapter 3 gives
            // Music_Jingle_3_6.
            MusicClipAudioName = string.Format("event:/Music/Music_Jingle/Music_Jingle_{0}_{1}", chapter, 6);
            FMODAudioPlayer.SharedInstance().PlaySoundEffect(MusicClipAudioName, true, true);
            Debug.Log("MusicClipAudioName:" + MusicClipAudioName);


            FMODAudioPlayer.SharedInstance().PauseBackgroundMusic();

            // Pauses the chapter's map ambience using the same chapter-minus-one index that
            // ResumeEnvrionmentAudio later resumes.
            FMODAudioPlayer.SharedInstance().PauseAudioEffect(GameDefine.AUDIO_EVENT_MAP_BG_EFFECT_LOOP[chapter - 1]);
            FMODAudioPlayer.SharedInstance().PauseAudioEffect(GameDefine.AUDIO_EVENT_MAP_BG_EFFECT_ONE[chapter - 1]);
        }
    }

    /// <summary>
    /// Polls every frame while the jingle plays; once it finishes, map music and ambience resume
    /// and the flag is cleared.
    /// </summary>
    void Update()
    {
        if (BeginPlayLevelAudio)
        {
            if (FMODAudioPlayer.SharedInstance().AudioFinish(MusicClipAudioName))
            {
                BeginPlayLevelAudio = false;
                FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
                ResumeEnvrionmentAudio();
            }
        }
    }

    /// <summary>
    /// Plays the same jingle after a delay, but neither pauses other audio nor sets
    /// BeginPlayLevelAudio, so Update resumes nothing for it.
    /// </summary>
    public IEnumerator PlayMusicLevelAudioByDelay(float duration, int cottageId)
    {
        yield return new WaitForSeconds(duration);

        int chapter = cottageId / 1000;
        string audio = string.Format("event:/Music/Music_Jingle/Music_Jingle_{0}_{1}", chapter, 6);
        FMODAudioPlayer.SharedInstance().PlaySoundEffect(audio, true, true);

    }

    /// <summary>
    /// Consumes the slot's item through the bag proxy, then greys and disables its button and shows
    /// the used text sprite.
    /// </summary>
    void UseItem(UIItem item)
    {
        ProxyManager.bagDataProxy.UseItem(item.mID);

        item.btn.GetComponent<UISprite>().red = 0.0f;
        item.btn.isEnabled = false;
        item.btn.btnTextSpr.spriteName = "font_used_s";
    }

    void OnClickItem(UIItem item)
    {
        bool usable = false;
        currentItem = item;

        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();

        // Stored before the event-lock checks, so even a blocked click changes which slot
        // ConfirmItemUse will update.
        CurrentChooseItemId = item.UDID;

        switch (item.UDID)
        {
            // Slot 0 is usable whenever PLOT_SLOT_1 is open and hides the guide arrow; slots 1 and
            // 2 both check PLOT_SLOT_2, then need player slot 0 or 1 unlocked.
            case 0:
                if (!IsOpen(EVENT_ID.PLOT_SLOT_1))
                {
                    return;
                }
                usable = true;
                if (ObjArrow.activeInHierarchy)
                {
                    ObjArrow.SetActive(false);
                }
                break;
            case 1:
                if (!IsOpen(EVENT_ID.PLOT_SLOT_2))
                {
                    return;
                }
                usable = playerData.IsUnlockItemSlot(0);
                break;
            case 2:
                if (!IsOpen(EVENT_ID.PLOT_SLOT_2))
                {
                    return;
                }

                usable = playerData.IsUnlockItemSlot(1);
                break;
        }

        // Usable slots open the item chooser, while locked ones ask for unlock confirmation, which
        // continues in ConfirmUnlockSlot.
        if (usable)
        {
            UIPanelManager.Instance.OpenUI("UIItemChoose");
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
        }
        else
        {

            if (UIPanelManager.Instance.OpenUI("UISecondConfirm"))
            {
                FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
                UISecondConfirm.GetSingleton().Show(TEXT_DEFINES.ID.describe_23, ConfirmUnlockSlot);
            }
        }
    }


    /// <summary>
    /// Charges the slot's unlock price in gold, and changes nothing if ProcessCost fails. On
    /// success, UDID 1 or 2 unlocks player slot 0 or 1, then analytics are sent and data is saved.
    /// </summary>
    public void ConfirmUnlockSlot()
    {

        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();

        if (ProxyManager.playerDataProxy.ProcessCost(PriceType.Gold, currentItem.UnlockPrice))
        {
            playerData.UnlockItemSlot(currentItem.UDID - 1);
            currentItem.Unlock();
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Deblocking");

            //GA
            GameAnalyticsManager.GetSingleton().OnUnlockItemSlot(currentItem.UDID == 1 ? "道具槽一" : "道具槽二", 1);

            Utility.SaveData();
        }

    }


    /// <summary>
    /// Only unlocked slots are reset, and locked ones keep their locked look.
    /// </summary>
    void ResetAll()
    {
        items[0].Reset();
        items[0].btn.normalSprite = "btn_target_plot02";
        items[0].btn.pressedSprite = "btn_target_plot_d";



        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();

        if (playerData.IsUnlockItemSlot(0))
        {
            items[1].Reset();
            items[1].btn.normalSprite = "btn_target_plot02";
            items[1].btn.pressedSprite = "btn_target_plot_d";
        }

        if (playerData.IsUnlockItemSlot(1))
        {

            items[2].Reset();
            items[2].btn.normalSprite = "btn_target_plot02";
            items[2].btn.pressedSprite = "btn_target_plot_d";
        }
    }

    void ConfirmItemUse(object param)
    {
        // The parameter must be a boxed int. Any value other than -1 is the item placed in the
        // slot chosen by CurrentChooseItemId, e.g. 12 shows the selected sprite and calls
        // Init(12).
        int itemId = (int)param;

        if (itemId != -1)
        {
            items[CurrentChooseItemId].btn.normalSprite = "btn_target_plot01";
            items[CurrentChooseItemId].btn.pressedSprite = "btn_target_plot01";

            items[CurrentChooseItemId].Init(itemId);
        }
        else//重置
        {
            // A value of -1 restores the choose icon and text and sets mID to -1, which
            // GetItemTemplateId then returns.
            items[CurrentChooseItemId].btn.normalSprite = "btn_target_plot02";
            items[CurrentChooseItemId].btn.pressedSprite = "btn_target_plot_d";
            items[CurrentChooseItemId].icon.spriteName = "icon_plot_choose";
            items[CurrentChooseItemId].nameLabel.text = "CHOOSE";
            items[CurrentChooseItemId].mID = -1;

        }
    }

    /// <summary>
    /// Opens the item chooser directly, without OnClickItem's event-lock and unlock checks.
    /// </summary>
    void OnChoose()
    {
        UIPanelManager.Instance.OpenUI("UIItemChoose");
    }
}
