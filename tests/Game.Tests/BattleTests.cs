using System;
using System.IO;
using UnityEngine;
using Logic;
using Xunit;

public class BattleTests
{
    // Level 1003 (chapter 1, normal stage): beat map xml/level3.xml, 16 monsters, no guide popup
    const int LEVEL = 1003;
    const int LEVEL_MONSTERS = 16;

    public BattleTests()
    {
        string dir = Path.Combine(Path.GetTempPath(), "battle-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        EngineHost.Reset();
    }

    static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds; t += EngineHost.FrameTime)
        {
            if (done()) return true;
            EngineHost.Step();
        }
        return done();
    }

    // Starts the game as the player does, then enters the level the way the level popup does
    static void EnterLevel(int cottageId)
    {
        EngineHost.LoadFirstScene();
        Assert.True(RunUntil(() => StateManager.GetSingleton() != null && StateManager.GetSingleton().GetCurrentGAMESTATE() == GAMESTATE.GAME_STATE_LOGO
            && ProxyManager.cottageGameDataProxy != null && ProxyManager.brineVanDataProxy.GetMainHero() != null, 60f), "game start");
        ProxyManager.cottageGameDataProxy.CottageID = cottageId;
        StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_BATTLE);
        Assert.True(RunUntil(() => BattleManager.GetSingleton().GetBattleState() == BattleState.Normal, 30f), "battle running");
    }

    // Auto-play (BattleController.HandOfGod) hits every monster in its perfect window: the level is won with all
    // perfects, a full combo, the monsters' gold and points, and the gold goes to the player at the settlement.
    [Fact]
    public void AutoPlayWinsShippedLevelWithAllPerfects()
    {
        EnterLevel(LEVEL);
        BattleManager battle = BattleManager.GetSingleton();
        Hero hero = OperateManager.GetSingleton().GetHero();
        int goldBefore = ProxyManager.playerDataProxy.mPlayer.gold;
        int monsters = 0, monsterGold = 0, monsterPoints = 0;
        foreach (BeatInfo beat in BeatManager.GetSingleton().mCottageBeats)
        {
            if (beat.Data.Type != BEAT_TYPE.C) continue;
            UNetPkg.MonsterTemplate monster = ProxyManager.monsterDataProxy.GetTemplateById(beat.Data.mMonsterIndex);
            monsters++;
            monsterGold += monster.Gold;
            monsterPoints += monster.Points;
        }
        Assert.Equal(LEVEL_MONSTERS, monsters);

        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened("UISettlement"), 90f), "win settlement");

        BattleData data = hero.GetBattleData();
        Assert.True(battle.GameResult);
        Assert.Equal(monsters, data.perfect);
        Assert.Equal(0, data.good);
        Assert.Equal(0, data.miss);
        Assert.Equal(monsters, data.maxCombo);
        Assert.Equal(monsterPoints * 100, data.point);
        Assert.Equal(monsterGold * 100, battle.GoldCountInGame);
        Assert.Equal(goldBefore + monsterGold, ProxyManager.playerDataProxy.mPlayer.gold);
        Assert.Equal(hero.mActorInfor.OriginalHp, hero.GetHP());
    }

    // Without taps a monster passes its window: a miss, the combo is gone and the hero loses one hp
    [Fact]
    public void MissHurtsHero()
    {
        EnterLevel(LEVEL);
        BattleController.GetSingleton().HandOfGod = false;
        Hero hero = OperateManager.GetSingleton().GetHero();
        int hp = hero.GetHP();

        Assert.True(RunUntil(() => BattleManager.GetSingleton().MissTimes == 1, 20f), "first miss");

        Assert.Equal(1, hero.GetBattleData().miss);
        Assert.Equal(0, hero.GetBattleData().combo);
        Assert.Equal(hp - 1, hero.GetHP());
    }

    // When the hp runs out the hero asks BattleManager for a revive: the battle pauses under the revive popup
    [Fact]
    public void HeroOutOfHpRequestsRevive()
    {
        EnterLevel(LEVEL);
        BattleController.GetSingleton().HandOfGod = false;
        Hero hero = OperateManager.GetSingleton().GetHero();

        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened("UIRevive_popup"), 60f), "revive popup");

        Assert.Equal(0, hero.GetHP());
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(BattleState.Pause, BattleManager.GetSingleton().GetBattleState());
    }
}
