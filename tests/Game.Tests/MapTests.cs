using UnityEngine;
using Xunit;

// From the town to a level as the player goes: the tutorial guide, the map of chapters and cottages, the level's
// entry popup (goals, item slots, energy), the battle and the way back to the town
public class MapTests : GameHarness
{
    // statics the guide level sets for the rest of the run (a new start of the program has them false)
    public override void Dispose()
    {
        // These statics would otherwise leak the guide's state into the next test.
        UIGuideGameFlow.NewCottageGuideFlag = false;
        PlayerGuideManager.LockScrollView = false;
        base.Dispose();
    }

    static PlayerData Data
    {
        get { return PlayerDataPrefs.GetSingleton().GetPlayerData(); }
    }

    // A record past the tutorial (level 1-1 open, gold to spend), saved and loaded by the next start
    static void StartPastGuide(int gold)
    {
        StartToTown();
        // Saved and then restarted, so the test runs on the record a returning player loads.
        Data.GuideFlowStep = GUIDE_STEP.STEP_5;
        Data.CompleteNewGameGuide = true;
        ProxyManager.cottageGameDataProxy.UnlockCottage(DIFFICULTY_MODE.EASY, GameDefine.FIRST_COTTAGE_ID);
        ProxyManager.playerDataProxy.AddGoldReard(gold);
        Utility.SaveData();
        StartToTown();
    }

    static UICottage Cottage(int id)
    {
        // The cottage's object path on the map, under its chapter's stage.
        return GameObject.Find("UIMap/Stage1/Cottage" + id).GetComponent<UICottage>();
    }

    // The map from the CommonMode building, its first chapter zoomed in
    static void OpenChapter()
    {
        Click("CommonMode");
        Assert.True(UIPanelManager.Instance.IsUIOpened("UIMap"));
        Click("UIMap/Stage1/map");
        // One second of frames lets the zoom into the chapter finish.
        EngineHost.RunSeconds(1f);
    }

    // Level 1-1 picked on the map: its entry popup
    static UIBattleEnterPop PickFirstLevel()
    {
        OpenChapter();
        Click(Cottage(GameDefine.FIRST_COTTAGE_ID));
        Assert.True(UIPanelManager.Instance.IsUIOpened(UIBattleEnterPop.UIName));
        // Two frames let the popup fill its labels and slots.
        EngineHost.Step(2);
        return UIBattleEnterPop.GetSingleton();
    }

    [Fact]
    public void MapZoomsIntoChapterAndOpensOnlyUnlockedLevels()
    {
        StartPastGuide(0);
        OpenChapter();

        UIMap map = UIMap.GetSingleton();
        Assert.Equal(MapState.Stage, map.mMspState);
        Assert.Equal(Vector3.one * 3f, map.mCurrentStage.mScenseTrans.localScale);
        Assert.False(Cottage(GameDefine.FIRST_COTTAGE_ID).lockobj.activeSelf);
        // 1002 is still locked, so the click below must not open its popup.
        Assert.True(Cottage(1002).lockobj.activeSelf);

        Click(Cottage(1002));
        Assert.False(UIPanelManager.Instance.IsUIOpened(UIBattleEnterPop.UIName));

        Click(Cottage(GameDefine.FIRST_COTTAGE_ID));
        Assert.True(UIPanelManager.Instance.IsUIOpened(UIBattleEnterPop.UIName));
        Assert.Equal(GameDefine.FIRST_COTTAGE_ID, ProxyManager.cottageGameDataProxy.CottageID);
        EngineHost.Step();
        Assert.Equal("1-1", UIBattleEnterPop.GetSingleton().LabelStage.text);
    }

    // The entry popup shows the level's goals; the second item slot is bought for 2500 gold; an item bought in the
    // item list and chosen fills the first slot; entering (after the one-time energy hint) pays the level's energy,
    // keeps the item for the battle and starts it
    [Fact]
    public void EntryPopupUnlocksSlotTakesItemAndPaysEnergy()
    {
        StartPastGuide(3000);
        UIBattleEnterPop pop = PickFirstLevel();
        // The level's goals are a comma-separated list of task ids. Each task's Text holds a text
        // id.
        string[] goals = ProxyManager.cottageGameDataProxy.RealTask(ProxyManager.cottageDataProxy.GetTemplateById(GameDefine.FIRST_COTTAGE_ID)).Split(',');
        Assert.Equal(Utility.GetString((TEXT_DEFINES.ID)int.Parse(ProxyManager.taskProxy.GetTemplateById(int.Parse(goals[0])).Text)), pop.task[0].desc.text);

        // The second slot is locked and costs 2500: 3000 - 2500 leaves 500.
        Click(pop.items[1]);
        Click(UISecondConfirm.GetSingleton().btnConfirm);
        // The record numbers the buyable slots from 0, so items[1] is slot 0.
        Assert.True(Data.IsUnlockItemSlot(0));
        Assert.False(pop.items[1].IconLock.gameObject.activeSelf);
        Assert.Equal(500, ProxyManager.playerDataProxy.mPlayer.gold);

        Click(pop.items[0]);
        Assert.True(UIPanelManager.Instance.IsUIOpened("UIItemChoose"));
        UIChooseElement element = System.Array.Find(Object.FindObjectsOfType<UIChooseElement>(), e => e.templateid == 1);
        int price = element.Price;
        Click(element.buy);
        Assert.Equal(1, ProxyManager.bagDataProxy.GetItemCount(1));
        int gold = ProxyManager.playerDataProxy.mPlayer.gold;
        Assert.True(price > 0);
        // The item's price comes out of the 500 left.
        Assert.Equal(500 - price, gold);
        Click(element.use);
        Click(Object.FindObjectOfType<UIItemChoose>().enter);
        Assert.Equal(1, pop.items[0].mID);

        int power = ProxyManager.playerDataProxy.mPlayer.power;
        // The first enter only shows the one-time energy hint. The second enters.
        Click(pop.enter);
        Assert.True(UIPanelManager.Instance.IsUIOpened("UIGuidePower"));
        Click(pop.enter);
        Assert.Equal(power - 1, ProxyManager.playerDataProxy.mPlayer.power);
        // The chosen item is held for use in the battle, not spent at the popup.
        Assert.True(ProxyManager.bagDataProxy.IsExistDelayUse(1));
        Assert.True(RunUntil(() => StateManager.GetSingleton().CurrentState.State == GAMESTATE.GAME_STATE_BATTLE
            && BeatManager.IsInitialized() && BeatManager.GetSingleton().mActiveBeatShow, 30f), "battle");
        // Entering costs energy only; gold stays as it was after the item.
        Assert.Equal(gold, ProxyManager.playerDataProxy.mPlayer.gold);
    }

    // Level 1-1 won by taps on the beats: back from the settlement the town opens the map on the chapter, level 1-2 is
    // unlocked with its unlock animation; the gold and the stars won are in the record the next start loads
    [Fact]
    public void WonLevelUnlocksTheNextOnTheMapAndIsSaved()
    {
        StartPastGuide(0);
        UIBattleEnterPop pop = PickFirstLevel();
        Click(pop.enter);
        // Two enters, as above: the energy hint, then the level.
        Click(pop.enter);
        // level 1-1 opens paused on its attack hint; a tap goes on once the hint's arrow shows
        Assert.True(RunUntil(() => UIBattleMain.IsInitialized() && Time.timeScale == 0f && UIBattleMain.GetSingleton().PanelArrowHint.activeInHierarchy, 30f), "attack hint");
        Click(UIBattleMain.GetSingleton().GuideBg);
        Assert.True(Fight(() => UIPanelManager.Instance.IsUIOpened("UISettlement"), 120f), "win settlement");
        int gold = ProxyManager.playerDataProxy.mPlayer.gold;
        // count holds the stars won on this level.
        int stars = ProxyManager.cottageGameDataProxy.GetCottageData(DIFFICULTY_MODE.EASY, GameDefine.FIRST_COTTAGE_ID).count;
        Assert.True(gold > 0);
        Assert.True(stars > 0);

        Click(Object.FindObjectOfType<UISettlement>().btn_back);
        Assert.True(RunUntil(() => StateManager.GetSingleton().CurrentState.State == GAMESTATE.GAME_STATE_TOWN
            && UIMap.IsInitialized() && UIPanelManager.Instance.IsUIOpened("UIMap") && UIMap.GetSingleton().IsAnyStageOpen(), 30f), "map");
        // Two frames start the unlock animation of the newly open cottage.
        EngineHost.Step(2);
        Assert.True(UIMap.GetSingleton().mUnlockCottage.twScale.enabled);
        Assert.False(Cottage(1002).lockobj.activeSelf);
        Assert.True(Cottage(1003).lockobj.activeSelf);

        // A fresh start reads the save, so these values prove the win was written.
        StartToTown();
        Assert.Equal(gold, ProxyManager.playerDataProxy.mPlayer.gold);
        Assert.Equal(stars, ProxyManager.cottageGameDataProxy.GetCottageData(DIFFICULTY_MODE.EASY, GameDefine.FIRST_COTTAGE_ID).count);
        Assert.True(ProxyManager.cottageGameDataProxy.HasCottageUnlock(DIFFICULTY_MODE.EASY, 1002));
    }

    // Level 1-6 (the last of chapter 1) won: back from the settlement the map opens chapter 2 (Stage3) on its level 2-1,
    // unlocked with its unlock animation; level 2-2 and chapter 3 stay locked
    [Fact]
    public void PassingLevelSixOpensChapterTwo()
    {
        StartPastGuide(0);
        // Already in the town from StartPastGuide, so it is not started again.
        EnterLevel(1006, false);
        Assert.True(Fight(() => UIPanelManager.Instance.IsUIOpened("UISettlement"), 120f), "win settlement");
        Click(Object.FindObjectOfType<UISettlement>().btn_back);
        Assert.True(RunUntil(() => UIMap.IsInitialized() && UIMap.GetSingleton().IsAnyStageOpen(), 30f), "map");
        EngineHost.Step(2);

        UIMap map = UIMap.GetSingleton();
        // Chapter 2's id is 2 while its map object is named Stage3.
        Assert.Equal(2, map.mCurrentStage.mStageID);
        Assert.True(map.mUnlockCottage.twScale.enabled);
        Assert.True(ProxyManager.cottageGameDataProxy.HasChapterUnlock(DIFFICULTY_MODE.EASY, 2));
        Assert.False(GameObject.Find("UIMap/Stage3/Cottage2001").GetComponent<UICottage>().lockobj.activeSelf);
        Assert.True(GameObject.Find("UIMap/Stage3/Cottage2002").GetComponent<UICottage>().lockobj.activeSelf);
        Assert.Null(GameObject.Find("UIMap/Stage4/Cottage3001"));    // a locked chapter shows only its last level
    }

    // Without the energy the level costs the entry popup refuses to start: an alert, then the energy shop
    [Fact]
    public void EnteringWithoutEnergyIsRefused()
    {
        StartPastGuide(0);
        // Taking away the whole current power leaves 0.
        ProxyManager.playerDataProxy.PowerChange(ProxyManager.playerDataProxy.mPlayer.power);
        UIBattleEnterPop pop = PickFirstLevel();

        Click(pop.enter);

        Assert.True(UIPanelManager.Instance.IsUIOpened("UIText_popup"));
        Assert.Equal(Utility.GetString(TEXT_DEFINES.ID.IDC_no_enough_power), UITextPop.GetSingleton().labelText.text);
        Click(UITextPop.GetSingleton().btnBack);
        Assert.True(UIPanelManager.Instance.IsUIOpened("UIEnergy_potionPOP"));
        // A few frames show that the refused entry never leaves the town.
        EngineHost.Step(5);
        Assert.Equal(GAMESTATE.GAME_STATE_TOWN, StateManager.GetSingleton().CurrentState.State);
        Assert.Equal(0, ProxyManager.playerDataProxy.mPlayer.power);
    }

    // The endless building shows its unlock condition until level 1-3 is passed; then its popup takes the energy
    // and starts endless mode
    [Fact]
    public void EndlessEntryOpensOnceUnlockedAndStartsEndlessMode()
    {
        StartPastGuide(0);
        Click("UnlimitedMode");
        // The endless building's lock is the chapter unlock template for the endless cottage id.
        UNetPkg.UnlockTemplate unlock = ProxyManager.unlockTemplateProxy.GetTemplate(UnlockType.Chapter, GameDefine.INFINITE_COTTAGE_ID);
        Assert.True(UIPanelManager.Instance.IsUIOpened("UIPopMessage"));
        Assert.Equal(Utility.GetString((TEXT_DEFINES.ID)int.Parse(unlock.desc)), Object.FindObjectOfType<UIPopMessage>().desc.text);
        Assert.False(UIPanelManager.Instance.IsUIOpened("UIPlot_popup"));

        // Applies the unlock as if its condition were met.
        ProxyManager.cottageGameDataProxy.ProcessUnlockSuccess(unlock);
        Click("UnlimitedMode");
        Assert.True(UIPanelManager.Instance.IsUIOpened("UIPlot_popup"));
        int power = ProxyManager.playerDataProxy.mPlayer.power;
        Click(Object.FindObjectOfType<UIUnlimitedPop>().enter);

        Assert.Equal(power - 1, ProxyManager.playerDataProxy.mPlayer.power);
        Assert.True(RunUntil(() => BattleManager.IsInitialized() && BattleManager.GetSingleton().GetBattleState() == BattleState.Infinite, 30f), "endless");
        Assert.Equal(GameDefine.INFINITE_COTTAGE_ID, ProxyManager.cottageGameDataProxy.CottageID);
    }

    // A new record starts the tutorial in the town: the welcome text, then the guide's arrows lead through
    // steps 1 to 4 (town building, chapter, guide cottage); the guide level is played with the guide's talks and
    // the player's taps, and the town comes back with the guide step advanced and level 1-1 unlocked
    [Fact]
    public void TutorialGuideLeadsToTheGuideLevelAndBack()
    {
        StartToTown();
        UIGuideGameFlow guide = UIGuideGameFlow.GetSingleton();
        Assert.Equal(GUIDE_STEP.STEP_1, Data.GuideFlowStep);
        Assert.Equal(Utility.GetString(TEXT_DEFINES.ID.IDC_tutorial_flow_1), UIWelcomeText.GetSingleton().labelText.text);

        Click(UIWelcomeText.GetSingleton().btnBack);
        Assert.True(guide.Arrow1.activeSelf);
        Click("CommonMode");
        Assert.Equal(GUIDE_STEP.STEP_2, Data.GuideFlowStep);
        Assert.True(UIPanelManager.Instance.IsUIOpened("UIMap"));
        // 1.2 s lets the map open before its guide arrow shows.
        EngineHost.RunSeconds(1.2f);
        Assert.True(guide.Arrow2.activeSelf);
        Click("UIMap/Stage1/map");
        Assert.Equal(GUIDE_STEP.STEP_3, Data.GuideFlowStep);
        EngineHost.RunSeconds(1f);
        Assert.True(guide.Arrow3.activeSelf);
        Click(Cottage(GameDefine.GUIDE_COTTAGE_ID));
        Assert.Equal(GUIDE_STEP.STEP_4, Data.GuideFlowStep);
        Assert.True(UIPanelManager.Instance.IsUIOpened(UIBattleEnterPop.UIName));
        EngineHost.Step(2);
        Click(UIBattleEnterPop.GetSingleton().enter);
        Assert.True(RunUntil(() => UIGuideGamePlay.IsInitialized() && UINpcTalking.IsInitialized() && UINpcTalking.GetSingleton().ArrowHint.activeInHierarchy, 30f), "guide level");

        // the player taps each talk on once its arrow shows, and ATTACK / DEFEND when a monster is on the beat
        // (the guide takes no taps while it plays for him)
        Assert.True(Fight(() =>
        {
            // The fight ends when the battle state is left, which is the return to the town.
            if (StateManager.GetSingleton().CurrentState.State != GAMESTATE.GAME_STATE_BATTLE)
                return true;
            if (UINpcTalking.IsInitialized() && UINpcTalking.GetSingleton().ArrowHint.activeInHierarchy)
                Click(UINpcTalking.GetSingleton().DialogPanel);
            return false;
        }, 300f), "guide level played");
        Assert.True(RunUntil(() => StateManager.GetSingleton().CurrentState.State == GAMESTATE.GAME_STATE_TOWN && UIPanelManager.Instance.IsUIOpened("UIMap"), 30f), "map in the town");
        Assert.Equal(GUIDE_STEP.STEP_5, Data.GuideFlowStep);
        Assert.True(Data.GuidePlayComplete);
        Assert.True(ProxyManager.cottageGameDataProxy.HasCottageUnlock(DIFFICULTY_MODE.EASY, GameDefine.FIRST_COTTAGE_ID));
        // the map opens the first chapter and points at its newcomer gift
        Assert.False(UIMap.GetSingleton().NewGiftArrow.activeSelf);
        EngineHost.RunSeconds(1f);
        Assert.True(UIMap.GetSingleton().IsAnyStageOpen());
        Assert.True(UIMap.GetSingleton().NewGiftArrow.activeSelf);
    }
}
