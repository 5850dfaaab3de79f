using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The town hub and its popups as the player reaches them from the first scene (the first guide done): title bar,
// dialogs, daily reward, daily missions, energy, settings, music bank, rate us, back key, pause/focus
public class TownTests : GameHarness
{
    static int Gold { get { return ProxyManager.playerDataProxy.mPlayer.gold; } }

    static PlayerData Data { get { return PlayerDataPrefs.GetSingleton().GetPlayerData(); } }

    static bool Opened(string ui) { return UIPanelManager.Instance.IsUIOpened(ui); }

    /// <summary>
    /// Several pop messages may exist at once, so any of them with the text counts.
    /// </summary>
    static bool PopShows(TEXT_DEFINES.ID id)
    {
        string text = Utility.GetString(id);
        return Opened(UIPopMessage.UIName) && UnityEngine.Object.FindObjectsOfType<UIPopMessage>().Any(p => p.desc.text == text);
    }

    // The town after the first guide: a second start of a record whose guide is over
    static void StartAfterGuide()
    {
        // The first start creates the record; the guide step is saved; the second start loads it
        // as a player would.
        StartToTown();
        Data.GuideFlowStep = GUIDE_STEP.STEP_5;
        Utility.SaveData();
        StartToTown();
    }

    static void BackKey()
    {
        // The key is held for exactly one frame, so one press is seen; two frames after release
        // let the result show.
        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.Step();
        EngineHost.SetKey(KeyCode.Escape, false);
        EngineHost.Step(2);
    }

    // A click, with what the game printed meanwhile (Application.OpenURL only logs here)
    static string ClickLogged(Component c)
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured during the click; finally restores it even if the click
        // throws.
        Console.SetOut(log);
        try { Click(c); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    // The title bar shows the record's gold and hearts; a heart spent a full recovery period ago comes back on the
    // title's timer, which then counts the next period (also when a tick lands past its second); the polled ad check
    // never piles up popups
    [Fact]
    public void TownShowsGoldAndRegainsEnergyOnItsTimer()
    {
        StartAfterGuide();
        // PowerChange takes the hearts spent: 5 - 2 leaves 3.
        ProxyManager.playerDataProxy.PowerChange(2);
        // The next heart is due in 1 s.
        Data.ConsumeEnergyTime = Utility.GetCurrentLocalSecTime() - ProxyManager.dataConfigDataProxy.PowerReveal + 1;

        Assert.True(RunUntil(() => ProxyManager.playerDataProxy.mPlayer.power == 4, 60f), "a heart back");

        EngineHost.RunSeconds(1.5f);
        Assert.Equal(Gold.ToString(), UITitle.GetSingleton().gold.text);
        Assert.Equal(4 * 40, UITitle.GetSingleton().mPower.width);
        // The next period counts down 10 minutes; after about 1.5 s the label reads 00:09:5x, or
        // 00:10:00 if no tick has landed yet.
        Assert.Matches(@"^00:(09:5\d|10:00)$", UITitle.GetSingleton().timeLeft.text);
        // The ad check polled over these frames must not have opened any pop message.
        Assert.False(Opened(UIPopMessage.UIName));
        Assert.Equal(GAMESTATE.GAME_STATE_TOWN, StateManager.GetSingleton().CurrentState.State);

        // a tick that lands past the heart's second still gives it
        Data.ConsumeEnergyTime = Utility.GetCurrentLocalSecTime() - ProxyManager.dataConfigDataProxy.PowerReveal - 2;
        // More than 1 s so at least one tick of the title's timer runs.
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(5, ProxyManager.playerDataProxy.mPlayer.power);
    }

    // The town's dialogs: "coming soon", a text alert, a pop message running its callback, the not-enough-gold box
    [Fact]
    public void TownDialogsCloseAndRunTheirCallbacks()
    {
        StartAfterGuide();
        Click(UITown.GetSingleton().btn_Chat);
        Assert.True(Opened("UIComingSoon"));
        Click(UnityEngine.Object.FindObjectOfType<UICommingSoon>().ButtonClose);
        Assert.False(Opened("UIComingSoon"));

        // Clicks the town object by its name.
        Click("Shop");    // the first visit of the shop explains it
        Assert.True(Opened(UITextPop.UIName));
        Assert.Equal(Utility.GetString(TEXT_DEFINES.ID.IDC_shop), UITextPop.GetSingleton().labelText.text);
        Assert.True(Data.TipsShop);
        Click(UITextPop.GetSingleton().btnBack);
        Assert.False(Opened(UITextPop.UIName));

        bool confirmed = false;
        Utility.ShowPopMessage(TEXT_DEFINES.ID.describe_18, () => confirmed = true);
        // One frame builds the pop message before its button is clicked.
        EngineHost.Step();
        Click(UIPopMessage.GetSingleton().btnOk);
        Assert.True(confirmed);
        Assert.False(Opened(UIPopMessage.UIName));

        // Spending all the gold leaves 0, so the cost of 100 cannot be paid.
        ProxyManager.playerDataProxy.GoldChange(Gold);
        Assert.False(ProxyManager.playerDataProxy.ProcessCost(PriceType.Gold, 100));
        // The warning opens on the next frame.
        EngineHost.Step();
        Assert.True(Opened(UIWarningGold.UIName));
        Assert.Equal(0, Gold);
    }

    // The daily boxes open after the double-reward video; no video here, so they stay shut and the player is told
    // so; once a video is watched (played by the test) a box opens: the item goes to the bag, the box is got for today
    [Fact]
    public void DailyBoxStaysShutWithoutTheVideoAndOpensAfterIt()
    {
        StartAfterGuide();
        Click(UITown.GetSingleton().btn_Activity);
        UI7DayReward daily = UI7DayReward.GetSingleton();
        Assert.True(Opened(UI7DayReward.UIName));
        UIReward box = daily.loginreward[0];
        // No video has been watched, so the box cannot be opened yet.
        Assert.False(box.getBtn.isEnabled);

        Click(daily.PlayAd);
        Assert.True(PopShows(TEXT_DEFINES.ID.describe_02));
        Assert.Equal(0, Data.WatchedDailyRewardAd);
        Click(UIPopMessage.GetSingleton().btnOk);

        int potions = ProxyManager.bagDataProxy.GetItemCount(1);
        // Plays the ad plug-in's "finished" answer for the double-reward video.
        AdNetworksManager.GetSingleton().AdFinish(WAY_OF_WATCH.DoubleDailyReward);
        Assert.True(box.getBtn.isEnabled);
        Click(box.getBtn);

        Assert.Equal(potions + 1, ProxyManager.bagDataProxy.GetItemCount(1));
        Assert.Equal((int)RewardStatus.ALREADY_GOT, Data.loginReward[0]);
        // Opening the box uses up the watched video.
        Assert.Equal(0, Data.WatchedDailyRewardAd);
        Assert.False(box.getBtn.isEnabled);
    }

    // A finished mission lights the town's badge; its reward is paid once (the item-gained box shows it); with all
    // three finished the 1000 gold bonus is paid once
    [Fact]
    public void DailyMissionRewardsArePaidOnce()
    {
        StartAfterGuide();
        TaskData first = Data.tasks[0];
        first.taskVal = first.taskTargetVal;
        // More than 1 s so the town's check sees the finished task and lights the badge.
        EngineHost.RunSeconds(1.1f);
        Assert.True(UITown.GetSingleton().TweenerDailyMissionEffect.activeSelf);

        Click(UITown.GetSingleton().ButtonMission);
        UIDailyMission missions = UIDailyMission.GetSingleton();
        DailyMissionItem item = missions.DailyMissionLists[0];
        int gold = Gold;
        Click(item.ButtonReward);
        Assert.Equal(gold + item.RewardCount, Gold);
        Assert.True(Opened(UIConfirm.UIItemName));
        // The item-gained box is found by its object name.
        Click(GameObject.Find(UIConfirm.UIItemName).GetComponent<UIConfirm>().btnOk);
        Assert.False(Opened(UIConfirm.UIItemName));
        Assert.True(Data.CompleteDailyTask(first.taskId));
        // A second tap pays nothing.
        Click(item.ButtonReward);
        Assert.Equal(gold + item.RewardCount, Gold);

        // The bonus button stays off until all three missions are finished.
        Assert.False(missions.ButtonReward.enabled);
        Data.tasks.ForEach(t => { t.taskVal = t.taskTargetVal; });
        // The tasks were changed directly, so the list must be refreshed to see them.
        missions.RefreshDailyMission();
        gold = Gold;
        Click(missions.ButtonReward);
        // The second tap must not pay the bonus again.
        Click(missions.ButtonReward);
        Assert.Equal(gold + 1000, Gold);
    }

    // The energy popup from the title's hearts: a heart bought with gold, then a potion drunk
    [Fact]
    public void EnergyBoughtWithGoldOrFromAPotion()
    {
        StartAfterGuide();
        ProxyManager.playerDataProxy.PowerChange(3);
        ProxyManager.playerDataProxy.GoldChange(-500);
        int gold = Gold;
        // powerReveal is the hearts button on the title bar.
        Click(UITitle.GetSingleton().powerReveal);
        UIEnergyPop pop = UIEnergyPop.GetSingleton();
        Assert.True(Opened(UIEnergyPop.UIName));

        Click(pop.btnBuy);
        Assert.Equal(3, ProxyManager.playerDataProxy.mPlayer.power);
        Assert.Equal(gold - ProxyManager.dataConfigDataProxy.PowerCost, Gold);

        ProxyManager.bagDataProxy.AddItem(2, 1);
        // The popup shows its potion button only after the bag change is announced.
        MessageDispatcher.PostMessageWithParam(RSMessageType.SingleItemChange, 2);
        Assert.True(pop.poweruse.gameObject.activeSelf);
        Click(pop.poweruse);
        Assert.Equal(0, ProxyManager.bagDataProxy.GetItemCount(2));
        // A potion adds its multiple in hearts, capped at 5: with a multiple of 2, 3 becomes 5.
        Assert.Equal(Math.Min(5, 3 + ProxyManager.itemProxy.GetTemplateById(2).multiple), ProxyManager.playerDataProxy.mPlayer.power);
    }

    // Settings: the sliders' volumes are kept in PlayerPrefs when the popup closes; about and help open; a redeem
    // code goes to the server, whose answer (0 coins) adds nothing; the untouched field asks for a code
    [Fact]
    public void SettingsKeepVolumesAndSendTheRedeemCode()
    {
        StartAfterGuide();
        Click(UITown.GetSingleton().btn_Settings);
        UIOption option = UIOption.GetSingleton();
        option.MusicSlider.value = 0.25f;
        option.SoundEffectSlider.value = 0.5f;
        Click(option.ButtonClose);
        Assert.False(Opened(UIOption.UIName));
        // The volumes are stored only when the popup closes.
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("music_volume"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("soundeffect_volume"));

        Click(UITown.GetSingleton().btn_Settings);
        Click(option.ButtonAbout);
        Assert.True(Opened("UIAbout"));
        UIAbout.GetSingleton().Close();
        Click(option.ButtonHelp);
        Assert.True(Opened("UIHelp"));
        UIPanelManager.Instance.CloseUI("UIHelp");

        // The field is still empty, so a code is asked for.
        Click(option.ButtonRedeemCode);
        Assert.True(PopShows(TEXT_DEFINES.ID.GUI_text_322));
        Click(UIPopMessage.GetSingleton().btnOk);

        int gold = Gold;
        // The text is set on the label's parent UIInput, where the popup reads the code.
        option.LabelRedeemCode.GetComponentInParent<UIInput>().value = "GIFT2026";
        Click(option.ButtonRedeemCode);
        // UINetConnecting stays open until the server answers, for up to 10 s.
        Assert.True(Opened(UINetConnecting.UIName));
        Assert.True(RunUntil(() => !Opened(UINetConnecting.UIName), 10f), "answered");
        // Two frames let the answer's effects show.
        EngineHost.Step(2);
        Assert.Equal(gold, Gold);
        Assert.False(Opened(UIConfirm.UIItemName));
    }

    // The music bank building lists the unlocked tracks; picking one plays it on the music library's timeline
    [Fact]
    public void MusicBankPlaysAnUnlockedTrack()
    {
        StartAfterGuide();
        // Only 1001 is unlocked, so 1002 must stay unplayable.
        Data.AddMusic(1001);
        Click("MusicLib");
        Assert.True(Opened(UIMusicTemple.UIName));
        UIMusicItem[] items = UnityEngine.Object.FindObjectsOfType<UIMusicItem>().Where(m => m.gameObject.activeInHierarchy).ToArray();
        Assert.Equal(36, items.Length);    // the new year song and the first 35 level songs (not the tutorial)
        UIMusicItem song = items.Single(m => m.chapterid == 1001);
        Assert.True(song.play.enabled);
        Assert.False(items.Single(m => m.chapterid == 1002).play.enabled);

        // Setting the toggle, not clicking it, starts playback.
        song.toggle.value = true;
        // One second lets the progress bar move past 0.
        EngineHost.RunSeconds(1);
        Assert.Same(song, UIMusicTemple.GetSingleton().currentPlay);
        Assert.True(song.isPlaying);
        Assert.Equal(FMOD.Studio.PLAYBACK_STATE.PLAYING, FMODAudioPlayer.SharedInstance().GetMusicLibPlayState());
        Assert.True(song.progress.fillAmount > 0);
        Assert.Equal(Utility.GetString(TEXT_DEFINES.ID.UI_text_81), UIMusicTemple.GetSingleton().LabelAlbumName.text);
    }

    // A level's track unlocks once the level is cleared (the best score a win keeps); a level only reached stays
    // locked and its row refuses a tap
    [Fact]
    public void MusicBankUnlocksTheTracksOfClearedLevels()
    {
        StartAfterGuide();
        // Both levels are reached, but only 1001 gets a record.
        ProxyManager.cottageGameDataProxy.UnlockCottage(DIFFICULTY_MODE.EASY, 1001);
        ProxyManager.cottageGameDataProxy.UnlockCottage(DIFFICULTY_MODE.EASY, 1002);
        // CottageID picks the level that receives the record of 800.
        ProxyManager.cottageGameDataProxy.CottageID = 1001;
        ProxyManager.cottageGameDataProxy.RefreshCottageRecord(800);
        Click("MusicLib");
        UIMusicItem[] items = UnityEngine.Object.FindObjectsOfType<UIMusicItem>();
        Assert.True(items.Single(m => m.chapterid == 1001).play.enabled);
        UIMusicItem locked = items.Single(m => m.chapterid == 1002);
        Assert.False(locked.play.enabled);
        Click(locked);
        Assert.False(locked.toggle.value);
        Assert.Null(UIMusicTemple.GetSingleton().currentPlay);
    }

    // Rate us (every third win): "rate" opens the store page and, back in the game, pays 1000 gold once; the
    // popup is not offered again
    [Fact]
    public void RateUsOpensTheStoreAndPaysOnce()
    {
        StartAfterGuide();
        // These are static and outlive a test, so they are reset here and again at the end.
        DriverManager.RateUsState = false;
        DriverManager.RateUsCancel = false;
        Assert.True(Utility.PopUpRateUs());
        EngineHost.Step();
        int gold = Gold;
        // Application.OpenURL only logs here, so the log line shows the store page opened.
        Assert.Contains("Application.OpenURL: " + GameDefine.GOOGLE_PLAY_DOWNLOAD_URL, ClickLogged(UIRateUs.GetSingleton().ButtonOK));
        Assert.False(Opened(UIRateUs.UIName));

        // Coming back after leaving pays; the extra focus-true event checks that the 1000 gold is
        // paid only once.
        EngineHost.SendApplicationFocus(false);
        EngineHost.SendApplicationFocus(true);
        EngineHost.SendApplicationFocus(true);
        Assert.Equal(gold + 1000, Gold);
        Assert.Equal(1, Data.RateUsState);
        Assert.False(Utility.PopUpRateUs());
        // Reset so later tests see a fresh state.
        DriverManager.RateUsState = false;
    }

    // Back key: it closes the top popup; in the bare town (its hub is no screen of the stack) it asks to quit, and "yes" quits
    [Fact]
    public void BackKeyClosesTheTopScreenThenAsksToQuit()
    {
        StartAfterGuide();
        Click(UITown.GetSingleton().btn_Settings);
        Assert.True(Opened(UIOption.UIName));
        BackKey();
        Assert.False(Opened(UIOption.UIName));

        // With no popup left, the back key asks to quit instead of closing the town.
        BackKey();
        Assert.True(Opened(UITown.UIName));
        Assert.True(Opened(UISecondConfirm.UIName));
        Assert.Equal(Utility.GetString(TEXT_DEFINES.ID.GUI_text_293), UISecondConfirm.GetSingleton().desc.text);
        Click(UISecondConfirm.GetSingleton().btnConfirm);
        Assert.True(EngineHost.QuitRequested);
    }

    // The title's head icon opens the player info dialog; its cancel button closes it
    [Fact]
    public void HeadIconOpensPlayerInfoAndCancelCloses()
    {
        StartAfterGuide();
        Click(UITitle.GetSingleton().heanicon);
        Assert.True(Opened(UIPlayerInfo.UIName));
        Click(UnityEngine.Object.FindObjectOfType<UIPlayerInfo>().cancel);
        Assert.False(Opened(UIPlayerInfo.UIName));
    }

    // Pause and focus: back from the background, the hearts due while away come back and the daily-reward countdown
    // catches up; when its 300 s are over it stops and the town's roulette is offered again
    [Fact]
    public void FocusBackCatchesUpEnergyAndTheDailyRewardCountdown()
    {
        StartAfterGuide();
        long now = Utility.GetCurrentLocalSecTime();
        ProxyManager.playerDataProxy.PowerChange(3);
        // Two periods plus 5 s are due: 2 hearts become 4.
        Data.ConsumeEnergyTime = now - 2 * ProxyManager.dataConfigDataProxy.PowerReveal - 5;
        TimeCountDown countDown = DriverManager.GetSingleton().CountDown;
        // A 300 s countdown, so the label reads 04:xx or 05:00.
        countDown.StartCountDown();
        EngineHost.RunSeconds(1.1f);
        Assert.Matches(@"^0[45]:\d\d$", UITown.GetSingleton().Roulette.LabelTime.text);

        // 301 s ago puts the countdown 1 s past its end.
        countDown.ConsumeTime = now - 301;
        // The events come in the order a device sends them on leaving and returning.
        EngineHost.SendApplicationPause(true);
        EngineHost.SendApplicationFocus(false);
        EngineHost.SendApplicationPause(false);
        EngineHost.SendApplicationFocus(true);
        EngineHost.Step();

        Assert.Equal(4, ProxyManager.playerDataProxy.mPlayer.power);
        Assert.True(countDown.StopUpdate);
        Assert.Equal(1, PlayerPrefs.GetInt("DAILY_REWARD_STOP_UPDATE"));
        // The hearts are also kept under KEY_ENERGY.
        Assert.Equal(4, PlayerPrefs.GetInt(GameDefine.KEY_ENERGY));
    }

    // New version: a data table naming a newer client than this one (108) asks to update on the way to the town;
    // "update" opens the store page
    [Fact]
    public void NewerClientVersionAsksToUpdate()
    {
        StartAfterGuide();
        // 109 is newer than this client's 108.
        ProxyManager.dataConfigDataProxy.LatestVersion = 109;
        // Going to the town again runs the version check.
        StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_TOWN);
        Assert.True(RunUntil(() => Opened(UISecondConfirm.UIName), 20f), "update prompt");
        Assert.Equal(Utility.GetString(TEXT_DEFINES.ID.GUI_text_272), UISecondConfirm.GetSingleton().desc.text);
        Assert.Contains("Application.OpenURL: " + GameDefine.GOOGLE_PLAY_DOWNLOAD_URL, ClickLogged(UISecondConfirm.GetSingleton().btnConfirm));
        Assert.False(Opened(UISecondConfirm.UIName));
    }
}
