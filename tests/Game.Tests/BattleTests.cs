using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Logic;
using Xunit;

public class BattleTests : GameHarness
{
    // Level 1003 (chapter 1, normal stage): beat map xml/level3.xml, 16 monsters, no guide popup
    const int LEVEL = 1003;
    /// <summary>
    /// This must match the C beats in level 1003's beat map; the count below checks it.
    /// </summary>
    const int LEVEL_MONSTERS = 16;

    // The player taps each monster's button in its perfect window: the level is won with all
    // perfects, a full combo, the monsters' gold and points, and the gold goes to the player at the settlement.
    [Fact]
    public void TapsOnTheBeatsWinShippedLevelWithAllPerfects()
    {
        EnterLevel(LEVEL);
        BattleManager battle = BattleManager.GetSingleton();
        Hero hero = OperateManager.GetSingleton().GetHero();
        int goldBefore = ProxyManager.playerDataProxy.mPlayer.gold;
        int monsters = 0, monsterGold = 0, monsterPoints = 0;
        foreach (BeatInfo beat in BeatManager.GetSingleton().mCottageBeats)
        {
            // Only C beats are counted as monsters, and the count is checked against
            // LEVEL_MONSTERS.
            if (beat.Data.Type != BEAT_TYPE.C) continue;
            UNetPkg.MonsterTemplate monster = ProxyManager.monsterDataProxy.GetTemplateById(beat.Data.mMonsterIndex);
            monsters++;
            monsterGold += monster.Gold;
            monsterPoints += monster.Points;
        }
        Assert.Equal(LEVEL_MONSTERS, monsters);

        Assert.True(Fight(() => UIPanelManager.Instance.IsUIOpened("UISettlement"), 90f), "win settlement");

        BattleData data = hero.GetBattleData();
        Assert.True(battle.GameResult);
        Assert.Equal(monsters, data.perfect);
        Assert.Equal(0, data.good);
        Assert.Equal(0, data.miss);
        Assert.Equal(monsters, data.maxCombo);
        // Points are kept ×100: for example, 80 template points give 8000.
        Assert.Equal(monsterPoints * 100, data.point);
        // the settlement shows and pays the monsters' gold, coins still flying when the hero leaves included
        // (the hero's gold talent may add 10% to a drop)
        int gold = int.Parse(UnityEngine.Object.FindObjectOfType<UISettlement>().LabelGold.text);
        // The upper bound uses integer division: for example, 95 gold allows up to 95 × 11 / 10 =
        // 104.
        Assert.InRange(gold, monsterGold, monsterGold * 11 / 10);
        Assert.Equal(goldBefore + gold, ProxyManager.playerDataProxy.mPlayer.gold);
        // With all perfects, no monster hits the hero.
        Assert.Equal(hero.mActorInfor.OriginalHp, hero.GetHP());
    }

    // Without a tap a monster passes its window: a miss, the combo is gone and the hero loses one hp
    [Fact]
    public void MissHurtsHero()
    {
        EnterLevel(LEVEL);
        Hero hero = OperateManager.GetSingleton().GetHero();
        int hp = hero.GetHP();
        // One hit first, so that the combo is at 1 before the miss drops it to 0.
        Assert.True(Fight(() => hero.GetBattleData().combo == 1, 20f), "first hit");

        Assert.True(RunUntil(() => BattleManager.GetSingleton().MissTimes == 1, 20f), "first miss");

        Assert.Equal(1, hero.GetBattleData().miss);
        Assert.Equal(0, hero.GetBattleData().combo);
        Assert.Equal(hp - 1, hero.GetHP());
    }

    // When the hp runs out the hero asks BattleManager for a revive: the battle pauses under the revive popup;
    // buying the revive with gold counts down (unscaled time), its buttons hidden, and brings the hero back with full hp
    [Fact]
    public void HeroOutOfHpRequestsRevive()
    {
        EnterLevel(LEVEL);
        Hero hero = OperateManager.GetSingleton().GetHero();
        // Here GoldChange(-100) leaves the player 100 gold richer, which is the price the revive
        // takes below.
        ProxyManager.playerDataProxy.GoldChange(-100);
        int gold = ProxyManager.playerDataProxy.mPlayer.gold;

        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened("UIRevive_popup"), 60f), "revive popup");

        Assert.Equal(0, hero.GetHP());
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(BattleState.Pause, BattleManager.GetSingleton().GetBattleState());

        UIRevivePop pop = UnityEngine.Object.FindObjectOfType<UIRevivePop>();
        // With DontRequireReceiver, a missing OnClick handler does not throw here; the checks
        // below fail instead.
        pop.powerbuy.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.False(pop.powerbuy.gameObject.activeInHierarchy);    // hidden with MainPanel for the countdown: no second charge
        // The revive countdown runs on unscaled time and ends by setting the time scale back to 1.
        Assert.True(RunUntil(() => Time.timeScale == 1f, 10f), "revived");
        Assert.Equal(hero.mActorInfor.OriginalHp, hero.GetHP());
        Assert.Equal(gold - 100, ProxyManager.playerDataProxy.mPlayer.gold);
        Assert.Equal(BattleState.Normal, BattleManager.GetSingleton().GetBattleState());
        Assert.False(UIPanelManager.Instance.IsUIOpened("UIRevive_popup"));
    }

    // Endless mode (9999) has no fixed beats: each "Segment <bpm>" marker of the music brings a random group of
    // monsters; the run ends when the hero dies and the revive is refused, and always counts as a win
    [Fact]
    public void EndlessModeSpawnsOnMusicMarkersUntilTheHeroDies()
    {
        EnterLevel(GameDefine.INFINITE_COTTAGE_ID);
        Assert.Equal(BattleState.Infinite, BattleManager.GetSingleton().GetBattleState());
        BattleData data = OperateManager.GetSingleton().GetHero().GetBattleData();

        Assert.True(Fight(() => data.perfect >= 6, 40f), "monsters of two segments");
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened("UIRevive_popup"), 60f), "revive popup");
        // Back refuses the revive, which ends the endless run.
        UnityEngine.Object.FindObjectOfType<UIRevivePop>().OnClickBack();

        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened("UISettlement_endless_mode"), 30f), "endless settlement");
        Assert.True(BattleManager.GetSingleton().GameResult);
        // Each perfect scores 100 × 100, so 6 perfects give 60000. Any other points would break
        // this equality.
        Assert.Equal(data.perfect * 100 * 100, data.point);
    }

    // The guide level as a new player plays it: each talk is read and tapped on; in a practice (its counter showing)
    // the player taps the button the talk named (ATTACK, then DEFEND) when a monster is on its beat, otherwise (while the
    // guide does not play for him) the monster's own button. Each hit lowers the counter; no monster hits the hero; the guide ends in the town.
    [Fact]
    public void GuidePracticesPassWithTheButtonsTheGuideNames()
    {
        StartToTown();
        Click(UIWelcomeText.GetSingleton().btnBack);
        Click("CommonMode");
        EngineHost.RunSeconds(1.2f);
        Click("UIMap/Stage1/map");
        EngineHost.RunSeconds(1f);
        Click("UIMap/Stage1/Cottage" + GameDefine.GUIDE_COTTAGE_ID);
        EngineHost.Step(2);
        Click(UIBattleEnterPop.GetSingleton().enter);
        Assert.True(RunUntil(() => UIGuideGamePlay.IsInitialized(), 30f), "guide level");
        BattleController control = BattleController.GetSingleton();
        // Holds the text of the last talk. It is read before the click that moves the talk on.
        string told = "";
        List<string> counts = new List<string>();
        Assert.True(RunUntil(() =>
        {
            // Leaving the battle state ends the loop; the checks after it decide pass or fail.
            if (StateManager.GetSingleton().CurrentState.State != GAMESTATE.GAME_STATE_BATTLE) return true;
            UIGuideGamePlay guide = UIGuideGamePlay.GetSingleton();
            UINpcTalking talk = UINpcTalking.GetSingleton();
            if (talk.ArrowHint.activeInHierarchy)
            {
                told = talk.content.text;
                Click(talk.DialogPanel);
            }
            // A counter value is added only when it changes, so each practice lists each value
            // once.
            if (guide.PanelLeftMonster.activeSelf && counts.LastOrDefault() != guide.LabelCount.text) counts.Add(guide.LabelCount.text);
            // While HandOfGod is on without GuideOfGod, no taps are sent.
            foreach (Soldier monster in Object.FindObjectsOfType<Soldier>())
                if ((!control.HandOfGod || control.GuideOfGod) && monster.isActiveAndEnabled && monster.mState.State == EnumActorState.Attack && monster.GetCheckBeatPoint() == PopType.Perfect)
                {
                    bool defend = guide.PanelLeftMonster.activeSelf ? told.Contains("DEFEND") : monster.BeatType == BeatType.Defence;
                    Click(defend ? control.btnDefence : control.btnAttack);
                }
            return false;
        }, 300f), "guide played");

        // Two practices, each counting down from 3 to 1.
        Assert.Equal(new[] { "3", "2", "1", "3", "2", "1" }, counts);
        Assert.Equal(0, BattleManager.GetSingleton().MissTimes);
        Assert.True(RunUntil(() => StateManager.GetSingleton().CurrentState.State == GAMESTATE.GAME_STATE_TOWN && UIPanelManager.Instance.IsUIOpened("UIMap"), 30f), "town");
        Assert.Equal(GUIDE_STEP.STEP_5, PlayerDataPrefs.GetSingleton().GetPlayerData().GuideFlowStep);
        UIGuideGameFlow.NewCottageGuideFlag = false;    // statics the guide level leaves for the rest of the run
        PlayerGuideManager.LockScrollView = false;
    }

    // A tap never keeps the next one from hitting: a new action replaces the hero's running one (only a hurt holds him),
    // so with ATTACK also tapped every 0.15 s all through the level every monster is still hit and the level is won
    [Fact]
    public void TapsDoNotKeepTheNextTapFromHitting()
    {
        EnterLevel(LEVEL);
        BattleController control = BattleController.GetSingleton();
        float next = 0;
        Assert.True(RunUntil(() =>
        {
            if (Time.time >= next)
            {
                // The 0.15 s interval is measured on scaled time.
                next = Time.time + 0.15f;
                Click(control.btnAttack);
            }
            // The right button is still tapped in each window on top of the extra ATTACK taps.
            TapOnTheBeats();
            return UIPanelManager.Instance.IsUIOpened("UISettlement");
        }, 90f), "win settlement");

        BattleData data = OperateManager.GetSingleton().GetHero().GetBattleData();
        Assert.Equal(0, data.miss);
        Assert.Equal(LEVEL_MONSTERS, data.perfect + data.good);
        Assert.True(data.good > 0);    // the taps that came first in a window scored on their own timing
    }

    // Hero 101's gold talent (talent.xml Id 1: Effect 110, here at odds of 1000 per mille) adds 10% to each monster's
    // gold: its icon shows in the battle and the settlement pays the monsters' gold and its 10%
    [Fact]
    public void GoldTalentShowsAndAddsGold()
    {
        UNetPkg.TalentTemplate talent = null;
        StartToTown();
        talent = ProxyManager.talentDataProxy.GetTemplateById(1);
        int odds = talent.Probability;
        // Odds of 1000 per mille make the talent fire on every drop. The template is changed in
        // place, so the old odds are restored in finally whatever the outcome.
        talent.Probability = 1000;
        try
        {
            EnterLevel(LEVEL, false);
            int monsterGold = BeatManager.GetSingleton().mCottageBeats.Where(b => b.Data.Type == BEAT_TYPE.C)
                .Sum(b => ProxyManager.monsterDataProxy.GetTemplateById(b.Data.mMonsterIndex).Gold);
            string icon = null;
            Assert.True(Fight(() =>
            {
                TalentActiveItem item = UIBattleMain.GetSingleton().TalentActiveItems.FirstOrDefault(i => i.isActiveAndEnabled);
                if (item != null) icon = item.SpriteTalentIcon.spriteName;
                return UIPanelManager.Instance.IsUIOpened("UISettlement");
            }, 90f), "win settlement");

            Assert.Equal(GameDefine.TALENT_NAME_GOLD_UP, icon);
            // Integer arithmetic: for example, 95 gold pays 95 × 110 / 100 = 104.
            Assert.Equal(monsterGold * 110 / 100, int.Parse(Object.FindObjectOfType<UISettlement>().LabelGold.text));
        }
        finally
        {
            talent.Probability = odds;
        }
    }
}
