using System;
using UnityEngine;
using Xunit;

public class BattleModeTests : GameHarness
{
    static bool Opened(string ui)
    {
        return UIPanelManager.Instance.IsUIOpened(ui);
    }

    // A normal level with no input is lost: the hp runs out, the revive is closed, the hero dies and the fail settlement shows the result
    [Fact]
    public void LostLevelEndsInFailSettlement()
    {
        EnterLevel(1003);
        // Read before the battle so the check at the end can show that a lost level pays no gold.
        int gold = ProxyManager.playerDataProxy.mPlayer.gold;
        Assert.True(RunUntil(() => Opened("UIRevive_popup"), 60f), "revive popup");

        // Closing the revive popup refuses the revive. While the popup is open the battle stays
        // paused, so the hero would never die without this.
        Click(UnityEngine.Object.FindObjectOfType<UIRevivePop>().ButtonClose);

        Assert.True(RunUntil(() => Opened("UISettlement_fail"), 30f), "fail settlement");
        Assert.False(BattleManager.GetSingleton().GameResult);
        Assert.Equal(gold, ProxyManager.playerDataProxy.mPlayer.gold);
        UISettlement settlement = UnityEngine.Object.FindObjectOfType<UISettlement>();
        // Compared with MissTimes rather than a fixed count, because how many monsters pass before
        // the hp runs out depends on the hero's hp and the beat map.
        Assert.Equal(BattleManager.GetSingleton().MissTimes.ToString(), settlement.miss.text);
        Assert.Equal("0", settlement.score.text);
        // A lost level keeps no record, so the record stays 0.
        Assert.Equal(0, ProxyManager.cottageGameDataProxy.GetCottageRecord());
        Assert.Equal(EnumActorState.Dead, OperateManager.GetSingleton().GetHero().mState.State);
    }

    // The New Year event level (99993, festival stage): won by taps on the beats, it gives its music and the endless-style settlement,
    // whose Replay brings the event's popup back
    [Fact]
    public void FestivalLevelWinGivesItsMusic()
    {
        StartToTown();
        ProxyManager.playerDataProxy.SetEnterType(ENTER_TYPE.EVENT_LATEST_ACTIVITY);    // entered from the event building
        // The enter type set above must already be in place when the level starts, so it is set
        // after StartToTown and before entering.
        EnterLevel(GameDefine.NEWYEARS_COTTAGE_ID, false);
        Assert.Equal(BattleState.Festival, BattleManager.GetSingleton().GetBattleState());
        // Checked before the battle so that the music seen afterwards is known to come from this
        // win.
        Assert.False(PlayerDataPrefs.GetSingleton().GetPlayerData().HasMusic(GameDefine.NEWYEARS_COTTAGE_ID));

        Assert.True(Fight(() => Opened("UISettlement_endless_mode"), 60f), "festival settlement");

        Assert.True(BattleManager.GetSingleton().GameResult);
        Assert.True(PlayerDataPrefs.GetSingleton().GetPlayerData().HasMusic(GameDefine.NEWYEARS_COTTAGE_ID));
        // The festival settles in the endless-mode panel; the normal settlement must not open as
        // well.
        Assert.False(Opened("UISettlement"));

        // Replay goes back to the event's popup in the town
        Click(UnityEngine.Object.FindObjectOfType<UISettlement>().btn_replay);
        Assert.True(RunUntil(() => Opened("UIPlot_popup"), 30f), "event popup");
        // The popup must be the one for this event level, not just any plot popup.
        Assert.Equal(GameDefine.NEWYEARS_COTTAGE_ID, UIUnlimitedPop.GetSingleton().CottageId);
    }

    // The pause button stops the battle under the pause screen; Continue counts 3-2-1 on unscaled time and resumes
    // the battle where it was; To map leaves the battle for the town with the map open
    [Fact]
    public void PauseResumeThenQuitToTown()
    {
        EnterLevel(1003);
        Click(UIBattleMain.GetSingleton().btn_pause);
        Assert.True(Opened("UIPause"));
        // A time scale of 0 stops everything that runs on scaled time.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(BattleState.Pause, BattleManager.GetSingleton().GetBattleState());
        int music;
        // Pausing must also hold the music: its timeline position must not move across 2 s of run
        // time.
        FMODAudioPlayer.SharedInstance().GetTimeLine(out music);
        EngineHost.RunSeconds(2f);
        int paused;
        FMODAudioPlayer.SharedInstance().GetTimeLine(out paused);
        Assert.Equal(music, paused);

        Click(UIOption.GetSingleton().ButtonContinue);
        // Continue hides the menu at once, but the pause panel stays open until its countdown
        // ends.
        Assert.False(UIOption.GetSingleton().MainPanel.activeSelf);
        // The 3-2-1 count has to run on unscaled time, because the time scale is still 0 until it
        // finishes; 6 s leaves margin over the 3 s count.
        Assert.True(RunUntil(() => !Opened("UIPause"), 6f), "count down");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(BattleState.Normal, BattleManager.GetSingleton().GetBattleState());

        Click(UIBattleMain.GetSingleton().btn_pause);
        Click(UIOption.GetSingleton().ButtonToMap);
        Assert.True(RunUntil(() => StateManager.GetSingleton().GetCurrentGAMESTATE() == GAMESTATE.GAME_STATE_TOWN && UITown.IsInitialized(), 20f), "town");
        Assert.True(RunUntil(() => Opened("UIMap"), 30f), "map");
        // The pause's time scale of 0 must not carry over into the town.
        Assert.Equal(1f, Time.timeScale);
    }

    // Restart from the pause screen leaves for the town and pops the same level's entry again
    [Fact]
    public void PauseRestartPopsTheLevelAgain()
    {
        EnterLevel(1003);
        Click(UIBattleMain.GetSingleton().btn_pause);
        Click(UIOption.GetSingleton().ButtonRestart);

        // Restart goes through the town, so the level popup opens there, with CottageID still set
        // to the same level.
        Assert.True(RunUntil(() => Opened("UITarget_plot"), 40f), "level popup");
        Assert.Equal(1003, ProxyManager.cottageGameDataProxy.CottageID);
        Assert.Equal(GAMESTATE.GAME_STATE_TOWN, StateManager.GetSingleton().GetCurrentGAMESTATE());
    }

    // A won level settles: the gold item chosen before the battle adds its 50% to the coins picked up, the coins go to
    // the player, the score and the kills count for the achievements, the three level tasks give their stars, the record is kept;
    // its roulette counts down the daily reward, its share button captures it; Back leaves for the town's map. On the way the battle HUD showed the combo and the coins.
    [Fact]
    public void WinSettlesGoldItemTasksStarsAndRecord()
    {
        StartToTown();
        ProxyManager.bagDataProxy.AddItem(1);    // the gold item (+50%), bought earlier
        ProxyManager.bagDataProxy.AddDelayUse(1, 1);    // chosen in the level popup
        EnterLevel(1003, false);
        UIBattleMain hud = UIBattleMain.GetSingleton();
        Hero hero = OperateManager.GetSingleton().GetHero();
        // The chosen item leaves the bag when the battle starts, not at the settlement.
        Assert.Equal(0, ProxyManager.bagDataProxy.GetItemCount(1));
        Assert.True(Fight(() => hero.GetBattleData().combo == 6, 30f), "combo");
        Assert.True(hud.PanelCombo.activeSelf);
        Assert.Equal("6", hud.LabelComboNumber.text);
        Assert.True(Fight(() => BattleManager.GetSingleton().GetBattleState() == BattleState.End, 60f), "end");
        // GoldCountInGame is kept in hundredths, and the HUD shows the whole part: for example,
        // 1250 shows as "12".
        Assert.Equal((BattleManager.GetSingleton().GoldCountInGame / 100).ToString(), hud.mGold.text);
        int gold = ProxyManager.playerDataProxy.mPlayer.gold, picked = 0;
        // coins still flying to the leaving hero count, up to the settlement
        MessageDispatcher.AddObserver(() => { if (!BattleManager.GetSingleton().GameResult) picked = BattleManager.GetSingleton().GoldCountInGame / 100; },
            RSMessageType.GoldOrMoneyChange);
        Assert.True(RunUntil(() => Opened("UISettlement"), 10f), "settlement");
        Assert.True(picked > 0);

        UISettlement settlement = UnityEngine.Object.FindObjectOfType<UISettlement>();
        // This is 150% of the coins picked, with a half rounded up. For example, 15 → 22.5 → 23;
        // Math.Round's default would give 22.
        int bonus = (int)Math.Round(picked * 1.5, MidpointRounding.AwayFromZero);
        Assert.Equal(bonus.ToString(), settlement.LabelGold.text);
        Assert.Equal(gold + bonus, ProxyManager.playerDataProxy.mPlayer.gold);
        // Battle points are kept ×100, and the score shown is the whole part.
        int score = hero.GetBattleData().point / 100;
        Assert.Equal(score.ToString(), settlement.score.text);
        Assert.Equal(score.ToString(), settlement.record.text);
        Assert.Equal(score, ProxyManager.cottageGameDataProxy.GetCottageRecord());
        Assert.Equal(score, ProxyManager.taskGameDataProxy.achivements.Find((x) => x.type == Task_SubType.ScoreCount).taskVal);
        // 16 is the number of monsters in level 1003; a fresh record starts the counter at 0.
        Assert.Equal(16, ProxyManager.taskGameDataProxy.achivements.Find((x) => x.type == Task_SubType.EnemyDefeat).taskVal);
        CottageData level = ProxyManager.cottageGameDataProxy.GetCottageData(BattleManager.DifficultyMode, 1003);
        // One entry per level task, and 1 marks it done.
        Assert.Equal(new[] { 1, 1, 1 }, level.task);

        // the settlement's roulette shows the daily-reward countdown
        DriverManager.GetSingleton().CountDown.StartCountDown();
        EngineHost.RunSeconds(1.1f);
        Assert.Matches(@"^\d\d:\d\d$", settlement.Roulette.LabelTime.text);

        // the share button captures the settlement (a blank picture here) into the capture screen; closing it brings the settlement back
        Click(settlement.ButtonCaptureScreenshot);
        Assert.True(RunUntil(() => Opened("UICapture"), 5f), "capture");
        Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/screencapture.png"));
        Assert.False(settlement.MainPanel.activeSelf);
        Click(UICapture.GetSingleton().ButtonClose);
        Assert.False(Opened("UICapture"));
        Assert.True(settlement.MainPanel.activeSelf);

        // no ad is ever available: the ad button says so and adds no gold; OK leaves as back does
        Click(settlement.ButtonAd);
        Assert.Equal(Utility.GetString(TEXT_DEFINES.ID.describe_02), UIPopMessage.GetSingleton().desc.text);
        Assert.Equal(gold + bonus, ProxyManager.playerDataProxy.mPlayer.gold);
        Click(settlement.ButtonOK);
        Assert.True(RunUntil(() => Opened("UIMap"), 30f), "map");
        Assert.Equal(GAMESTATE.GAME_STATE_TOWN, StateManager.GetSingleton().GetCurrentGAMESTATE());
    }

    // Tower defence (2003): the story brings the hero in before the music and the taps start; a monster let through
    // walks into the gramophone and costs it one hp; the level is won while the gramophone still has hp
    [Fact]
    public void TowerDefenceWonWhileGramophoneHasHp()
    {
        EnterLevel(2003);
        Assert.Equal(BattleState.TD, BattleManager.GetSingleton().GetBattleState());
        TDActorStory story = TDActorManager.GetSingleton().TDStory;
        TDActor gramophone = TDActorManager.GetSingleton().GetMainTDActor();
        Hero hero = OperateManager.GetSingleton().GetHero();
        // The gramophone starts with 5 hp, so the single monster let through should leave it at 4.
        Assert.Equal(5, gramophone.mActorInfor.mHp);
        Assert.True(RunUntil(() => story.IsActorStoryComplete(), 10f), "story");
        // Compared to one decimal place, since the walk-in ends on a float position.
        Assert.Equal(GameDefine.HERO_NORMAL_LEVEL_DEFAULT_POSITION_X, hero.transform.position.x, 1);
        // Read after the story. A monster that gets through hits the gramophone, not the hero, so
        // this hp must hold to the end.
        int hp = hero.GetHP();

        // No taps here, so that a monster gets through; Fight takes over only afterwards.
        Assert.True(RunUntil(() => gramophone.mActorInfor.mHp == 4, 20f), "monster in the gramophone");
        Assert.True(Fight(() => Opened("UISettlement"), 60f), "win settlement");

        Assert.True(BattleManager.GetSingleton().GameResult);
        Assert.Equal(4, gramophone.mActorInfor.mHp);
        Assert.Equal(hp, hero.GetHP());
    }

    // Jump level (3003): the hero runs into the screen, jumps on the EX beat; a QTE target pressed in its window is a
    // forced hit that makes the hero jump; a QTE target left alone times out: a miss, and the hero drops down
    // (invulnerable for a while); the level is still won
    [Fact]
    public void JumpLevelQteTapJumpsAndTimeoutDrops()
    {
        EnterLevel(3003);
        Assert.Equal(BattleState.Jump, BattleManager.GetSingleton().GetBattleState());
        Hero hero = OperateManager.GetSingleton().GetHero();
        Logic.BattleData data = hero.GetBattleData();
        // Exact equality: the run-in has to stop exactly on the default position.
        Assert.True(RunUntil(() => hero.transform.position.x == GameDefine.HERO_NORMAL_LEVEL_DEFAULT_POSITION_X, 5f), "hero in");
        Assert.True(Fight(() => data.perfect == 1, 10f), "first monster");

        QTEJumpUp qte = null;
        Assert.True(RunUntil(() => (qte = UnityEngine.Object.FindObjectOfType<QTEJumpUp>()) != null
            && qte.GetComponent<Soldier>().CanBeAttacked() && qte.GetComponent<Soldier>().IsInDetectionTime(), 10f), "QTE window");
        // The QTE target is pressed through the mouse on its sprite for one step, then released,
        // so the press does not carry into later frames.
        UICamera.GetMouse(0).pressed = qte.SpriteTarget.gameObject;
        EngineHost.Step();
        UICamera.GetMouse(0).pressed = null;
        Assert.Equal(EnumActorState.Injure, qte.GetComponent<Soldier>().mState.State);
        Assert.Equal(2, data.perfect + data.good);    // pressed early in its window: a good
        Assert.Equal(EnumActorState.Jump, hero.mState.State);
        // A forced hit on a QTE target counts as no miss.
        Assert.Equal(0, BattleManager.GetSingleton().MissTimes);

        Assert.True(Fight(() => data.perfect + data.good == 3, 10f), "third monster");
        int hp = hero.GetHP();
        // No taps, so that the next QTE target runs out its window.
        Assert.True(RunUntil(() => BattleManager.GetSingleton().MissTimes == 1, 10f), "QTE timeout");
        Assert.Equal(hp - 1, hero.GetHP());
        // After the drop the hero takes no damage for a while.
        Assert.True(hero.NoDamageStatus);
        // A timed-out QTE target adds neither a perfect nor a good.
        Assert.Equal(3, data.perfect + data.good);

        Assert.True(Fight(() => Opened("UISettlement"), 30f), "win settlement");
        Assert.True(BattleManager.GetSingleton().GameResult);
    }

    // Boss level (1005, the Hunter, 3 hp): two minions first, then the boss appears; each attack it makes is tapped in
    // its perfect window and costs it one hp, and its section of the music plays again until the hp is gone; its death
    // animation freezes it (Spine event) which ends the battle: a win, and its sure drop (item 4) goes to the bag
    [Fact]
    public void BossFoughtToItsDeathEndsInWin()
    {
        EnterLevel(1005);
        Assert.Equal(BattleState.Boss, BattleManager.GetSingleton().GetBattleState());
        Monster boss = EnemyManager.GetSingleton().GetBoss();
        Assert.IsType<BossHunter>(boss);
        Assert.Equal(3, boss.mActorInfor.mHp);
        Hero hero = OperateManager.GetSingleton().GetHero();
        Logic.BattleData data = hero.GetBattleData();
        // Counted before the battle, so the drop is checked as +1 whatever the bag already held.
        int items = ProxyManager.bagDataProxy.GetItemCount(4);
        Assert.True(Fight(() => boss.gameObject.activeSelf, 10f), "boss appears");
        Assert.Equal(2, data.perfect);    // the minions

        int seeks = 0;
        float last = 0;
        Assert.True(Fight(() =>
        {
            // Checked first, so no tap is sent once the battle has ended.
            if (BattleManager.GetSingleton().GetBattleState() == BattleState.End) return true;
            float time = BeatManager.GetSingleton().GetTimeLinePosition();
            // A timeline position lower than the frame before means the music was sought back.
            if (time < last) seeks++;    // the boss section plays again
            last = time;
            // Tapping only after the perfect window opens makes every boss hit a perfect;
            // CanBeAttacked keeps the taps between attacks from counting as misses.
            if (boss.CanBeAttacked() && time > boss.GetPerfectStartTime())
            {
                Click(BattleController.GetSingleton().btnAttack);
            }
            return false;
        }, 30f), "boss dead");

        Assert.Equal(0, boss.mActorInfor.mHp);
        // Two replays for 3 hp: the section plays again after each of the first two hits, and the
        // third hit kills the boss.
        Assert.Equal(2, seeks);
        // 2 minions plus 3 boss hits.
        Assert.Equal(5, data.perfect);
        Assert.Equal(0, BattleManager.GetSingleton().MissTimes);
        Assert.True(RunUntil(() => Opened("UISettlement"), 10f), "win settlement");
        Assert.True(BattleManager.GetSingleton().GameResult);
        Assert.Equal(items + 1, ProxyManager.bagDataProxy.GetItemCount(4));
    }
}
