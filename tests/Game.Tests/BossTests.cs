using UnityEngine;
using Xunit;

// The boss levels of chapters 2-5: each boss fought to its end with taps in its windows (the minions on their beats)
public class BossTests : GameHarness
{
    static bool Opened(string ui)
    {
        return UIPanelManager.Instance.IsUIOpened(ui);
    }

    // Enters the level and runs it to its end; the boss's attacks are tapped with its button in their perfect window,
    // the ice on the hero is tapped to pieces; the check runs each frame
    static Monster Fight(int level, System.Action<Monster> check = null)
    {
        EnterLevel(level);
        Assert.Equal(BattleState.Boss, BattleManager.GetSingleton().GetBattleState());
        Monster boss = EnemyManager.GetSingleton().GetBoss();
        BattleController control = BattleController.GetSingleton();
        // The boss's BeatType picks the button once for the whole fight.
        UIButton button = boss.BeatType == BeatType.Attack ? control.btnAttack : control.btnDefence;
        Assert.True(Fight(() =>
        {
            // The check runs before any tap of the same frame.
            if (check != null) check(boss);
            // && binds tighter than ||, so visible ice alone is enough for a tap.
            if (control.IceFreezeVisible || boss.CanBeAttacked() && BeatManager.GetSingleton().GetTimeLinePosition() > boss.GetPerfectStartTime())
            {
                Click(button);
            }
            return BattleManager.GetSingleton().GetBattleState() == BattleState.End;
        }, 60f), "boss dead");
        Assert.Equal(0, boss.mActorInfor.mHp);
        Assert.Equal(0, BattleManager.GetSingleton().MissTimes);
        Assert.True(RunUntil(() => Opened("UISettlement"), 10f), "win settlement");
        Assert.True(BattleManager.GetSingleton().GameResult);
        return boss;
    }

    // 2005: the Octopus readies and throws, then comes in to attack; defended three times it dies and the battle is won
    [Fact]
    public void OctopusThrowsThenIsDefendedToDeath()
    {
        bool threw = false;
        // |= keeps a true seen on any single frame.
        Monster boss = Fight(2005, b => threw |= b.mAnimation.IsAnimationPlaying("throw"));
        Assert.IsType<BossOctopus>(boss);
        Assert.True(threw);
    }

    // 3005: the Corpse Flower spits its ball and spins its leaves over the screen before each attack
    [Fact]
    public void CorpseFlowerSpinsLeavesOverTheScreen()
    {
        bool leaves = false;
        Monster boss = Fight(3005, b => leaves |= UIBattleMain.GetSingleton().SpriteLeaf.gameObject.activeSelf);
        Assert.IsType<BossCorpseFlower>(boss);
        Assert.True(leaves);
    }

    // 4005: after its first hit the Ice Howl spits ice that freezes the hero until tapped to pieces
    [Fact]
    public void IceHowlFreezesTheHeroUntilTheIceIsBroken()
    {
        bool frozen = false;
        Monster boss = Fight(4005, b => frozen |= BattleController.GetSingleton().IceFreezeVisible);
        Assert.IsType<BossIceHowl>(boss);
        Assert.True(frozen);
    }

    // 5005: the King of Skull stays to fight (interrupted leave); its minions strip its armour and crown, each costing it
    // one hp, so two hits of its own finish it
    [Fact]
    public void KingOfSkullLosesItsArmourPieceByPiece()
    {
        Monster boss = Fight(5005);
        Assert.IsType<BossKingOfSkull>(boss);
        // Its idle state is back to NOTHING once it stays to fight to the end.
        Assert.Equal(IDLE_STATE.NOTHING, ((BossKingOfSkull)boss).BossState);
    }
}
