using UnityEngine;
using Xunit;

// The start as the player runs it: the first scene boots (logo, resource check against the stand-in CDN, data
// tables, the record), the start button leads to the town
public class StartTests : GameHarness
{
    [Fact]
    public void StartButtonReachesTownWithTheRecordsGold()
    {
        StartToTown();

        // The title bar is its own panel, open alongside the town.
        Assert.True(UIPanelManager.Instance.IsUIOpened("UITown"));
        Assert.True(UIPanelManager.Instance.IsUIOpened("UITitle"));
        Assert.Equal(GAMESTATE.GAME_STATE_TOWN, StateManager.GetSingleton().CurrentState.State);
        Assert.Equal(PlayerDataPrefs.GetSingleton().GetPlayerData().MainPlayer.gold.ToString(), UITitle.GetSingleton().gold.text);
        // the energy bar: one heart of UI/UITitle's Power sprite is 40 wide
        Assert.Equal(ProxyManager.playerDataProxy.mPlayer.power * 40, UITitle.GetSingleton().mPower.width);
    }

    // The gold won in the first run is saved; the next start loads that record
    [Fact]
    public void SecondStartFindsTheSavedRecord()
    {
        StartToTown();
        // No SaveData call follows, so the next start finds this gold only if AddGoldReard saves
        // it.
        ProxyManager.playerDataProxy.AddGoldReard(250);
        int gold = ProxyManager.playerDataProxy.mPlayer.gold;

        StartToTown();

        Assert.Equal(gold, ProxyManager.playerDataProxy.mPlayer.gold);
        Assert.Equal(gold.ToString(), UITitle.GetSingleton().gold.text);
    }
}
