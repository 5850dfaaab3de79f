using UnityEngine;
using Xunit;

// From the town to a level as the player goes: the tutorial guide, the map of chapters and cottages, the level's
// entry popup (goals, item slots, energy), the battle and the way back to the town
public class MapTests : GameHarness
{
    static PlayerData Data
    {
        get { return PlayerDataPrefs.GetSingleton().GetPlayerData(); }
    }

    // A record past the tutorial (level 1-1 open, gold to spend), saved and loaded by the next start
    static void StartPastGuide(int gold)
    {
        StartToTown();
        Data.GuideFlowStep = GUIDE_STEP.STEP_5;
        Data.CompleteNewGameGuide = true;
        ProxyManager.cottageGameDataProxy.UnlockCottage(DIFFICULTY_MODE.EASY, GameDefine.FIRST_COTTAGE_ID);
        ProxyManager.playerDataProxy.AddGoldReard(gold);
        Utility.SaveData();
        StartToTown();
    }

    static string Dbg()
    {
        FMOD.Studio.EventInstance e = FMODAudioPlayer.SharedInstance().BackgroundMusicEvent;
        bool p = (bool)typeof(FMOD.Studio.EventInstance).GetField("mPaused", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(e); FMOD.Studio.PLAYBACK_STATE st; e.getPlaybackState(out st);
        return p + " " + st + " susp=" + typeof(FMOD.System).GetField("Suspended", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null) + " ts=" + Time.timeScale + " pause=" + BattleManager.GetSingleton().Pause;
    }

    static UICottage Cottage(int id)
    {
        return GameObject.Find("UIMap/Stage1/Cottage" + id).GetComponent<UICottage>();
    }

    // The map from the CommonMode building, its first chapter zoomed in
    static void OpenChapter()
    {
        Click("CommonMode");
        Assert.True(UIPanelManager.Instance.IsUIOpened("UIMap"));
        Click("UIMap/Stage1/map");
        EngineHost.RunSeconds(1f);
    }

    // Level 1-1 picked on the map: its entry popup
    static UIBattleEnterPop PickFirstLevel()
    {
        OpenChapter();
        Click(Cottage(GameDefine.FIRST_COTTAGE_ID));
        Assert.True(UIPanelManager.Instance.IsUIOpened(UIBattleEnterPop.UIName));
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
        string[] goals = ProxyManager.cottageGameDataProxy.RealTask(ProxyManager.cottageDataProxy.GetTemplateById(GameDefine.FIRST_COTTAGE_ID)).Split(',');
        Assert.Equal(Utility.GetString((TEXT_DEFINES.ID)int.Parse(ProxyManager.taskProxy.GetTemplateById(int.Parse(goals[0])).Text)), pop.task[0].desc.text);

        Click(pop.items[1]);
        Click(UISecondConfirm.GetSingleton().btnConfirm);
        Assert.True(Data.IsUnlockItemSlot(0));
        Assert.Equal(500, ProxyManager.playerDataProxy.mPlayer.gold);

        Click(pop.items[0]);
        Assert.True(UIPanelManager.Instance.IsUIOpened("UIItemChoose"));
        UIChooseElement element = System.Array.Find(Object.FindObjectsOfType<UIChooseElement>(), e => e.templateid == 1);
        Click(element.buy);
        Assert.Equal(1, ProxyManager.bagDataProxy.GetItemCount(1));
        int gold = ProxyManager.playerDataProxy.mPlayer.gold;
        Assert.True(gold < 500);
        Click(element.use);
        Click(Object.FindObjectOfType<UIItemChoose>().enter);
        Assert.Equal(1, pop.items[0].mID);

        int power = ProxyManager.playerDataProxy.mPlayer.power;
        Click(pop.enter);
        Assert.True(UIPanelManager.Instance.IsUIOpened("UIGuidePower"));
        Click(pop.enter);
        Assert.Equal(power - 1, ProxyManager.playerDataProxy.mPlayer.power);
        Assert.True(ProxyManager.bagDataProxy.IsExistDelayUse(1));
        Assert.True(RunUntil(() => StateManager.GetSingleton().CurrentState.State == GAMESTATE.GAME_STATE_BATTLE
            && BeatManager.IsInitialized() && BeatManager.GetSingleton().mActiveBeatShow, 30f), "battle");
        Assert.Equal(gold, ProxyManager.playerDataProxy.mPlayer.gold);
    }

    // Level 1-1 won by auto-play: back from the settlement the town opens the map on the chapter, level 1-2 is
    // unlocked with its unlock animation; the gold and the stars won are in the record the next start loads
    [Fact]
    public void WonLevelUnlocksTheNextOnTheMapAndIsSaved()
    {
        StartPastGuide(0);
        UIBattleEnterPop pop = PickFirstLevel();
        Click(pop.enter);
        Click(pop.enter);
        // level 1-1 opens paused on its attack hint; a tap goes on once the hint's arrow shows
        Assert.True(RunUntil(() => UIBattleMain.IsInitialized() && Time.timeScale == 0f && UIBattleMain.GetSingleton().PanelArrowHint.activeInHierarchy, 30f), "attack hint");
        Click(UIBattleMain.GetSingleton().GuideBg);
        Assert.True(Time.timeScale == 1f, "resumed " + Dbg() + UIBattleMain.GetSingleton().IsShowGuide() + (UIBattleMain.GetSingleton().GuideBg.GetComponent<UIEventListener>() == null) + UIBattleMain.GetSingleton().PanelArrowHint.activeInHierarchy);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened("UISettlement"), 120f), "win settlement " + StateManager.GetSingleton().CurrentState.State + " " + (BattleManager.IsInitialized() ? BattleManager.GetSingleton().GetBattleState().ToString() : "-") + " " + string.Join(",", System.Array.ConvertAll(Object.FindObjectsOfType<UIPanelBase>(), p => p.name)) + " t=" + BeatManager.GetSingleton().GetTimeLinePosition() + " perfect=" + OperateManager.GetSingleton().GetHero().GetBattleData().perfect + " miss=" + BattleManager.GetSingleton().MissTimes + " hp=" + OperateManager.GetSingleton().GetHero().GetHP() + " enemies=" + EnemyManager.GetSingleton().GetEnemyCount() + " killed=" + EnemyManager.GetSingleton().KilledMonsterCount + " paused=" + Dbg());
        int gold = ProxyManager.playerDataProxy.mPlayer.gold;
        int stars = ProxyManager.cottageGameDataProxy.GetCottageData(DIFFICULTY_MODE.EASY, GameDefine.FIRST_COTTAGE_ID).count;
        Assert.True(gold > 0);
        Assert.True(stars > 0);

        Click(Object.FindObjectOfType<UISettlement>().btn_back);
        Assert.True(RunUntil(() => StateManager.GetSingleton().CurrentState.State == GAMESTATE.GAME_STATE_TOWN
            && UIMap.IsInitialized() && UIPanelManager.Instance.IsUIOpened("UIMap") && UIMap.GetSingleton().IsAnyStageOpen(), 30f), "map " + StateManager.GetSingleton().CurrentState.State + " " + string.Join(",", System.Array.ConvertAll(Object.FindObjectsOfType<UIPanelBase>(), p => p.name + p.gameObject.activeInHierarchy)));
        EngineHost.Step(2);
        Assert.True(UIMap.GetSingleton().mUnlockCottage.twScale.enabled);
        Assert.False(Cottage(1002).lockobj.activeSelf);
        Assert.True(Cottage(1003).lockobj.activeSelf);

        StartToTown();
        Assert.Equal(gold, ProxyManager.playerDataProxy.mPlayer.gold);
        Assert.Equal(stars, ProxyManager.cottageGameDataProxy.GetCottageData(DIFFICULTY_MODE.EASY, GameDefine.FIRST_COTTAGE_ID).count);
        Assert.True(ProxyManager.cottageGameDataProxy.HasCottageUnlock(DIFFICULTY_MODE.EASY, 1002));
    }
}
