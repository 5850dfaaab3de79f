using System;
using System.Text;
using UnityEngine;
using Xunit;

public class TextTests : GameHarness
{
    // The title screen's start button: DriverManager loads the shipped English table for the device language,
    // GameStart shows "Loading..." and, once the game is loaded, "Tap to start"
    [Fact]
    public void TitleButtonShowsItsTextFromTheShippedTable()
    {
        EngineHost.LoadFirstScene();
        // One frame lets GameStart set its first text.
        EngineHost.Step();
        UILabel button = GameStart.GetSingleton().btnStart.btnText;
        Assert.Equal("Loading...", button.text);
        // The failure message is the label's text at that point.
        Assert.True(RunUntil(() => button.text == "Tap to start", 60f), button.text);
        // data tables name their texts by id name or by number
        Assert.Equal("Song 1-1", Utility.GetString(Utility.GetTextDefineID("Music_name_1_1")));
        Assert.Equal("Tap to start", Utility.GetString(Utility.GetTextDefineID("115")));
    }

    // Back in the game after a while (DriverManager.OnApplicationFocus): energy refills one point per PowerReveal
    // seconds of absence, keeping the time already run towards the next point, up to the limit; a new calendar
    // day starts the login rewards again, once
    [Fact]
    public void ComingBackRefillsEnergyAndStartsTheNewDay()
    {
        StartGame();
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
        long reveal = ProxyManager.dataConfigDataProxy.PowerReveal;
        // Two full periods plus 10 s: with a 600 s period the player was away 1210 s, goes from 1
        // to 3 hearts, and ConsumeEnergyTime moves ahead 1200 s, keeping the 10 s.
        long consume = Utility.GetCurrentLocalSecTime() - 2 * reveal - 10;
        ProxyManager.playerDataProxy.mPlayer.power = 1;
        data.ConsumeEnergyTime = consume;
        TimeManager.GetSingleton().ResumeRecoverEnergyTime();
        Assert.Equal(3, ProxyManager.playerDataProxy.mPlayer.power);
        Assert.Equal(consume + 2 * reveal, data.ConsumeEnergyTime);

        // Ten periods would give 11 hearts; the limit holds it at 5.
        data.ConsumeEnergyTime = Utility.GetCurrentLocalSecTime() - 10 * reveal;
        TimeManager.GetSingleton().ResumeRecoverEnergyTime();
        Assert.Equal(5, ProxyManager.playerDataProxy.mPlayer.power);

        DateTime yesterday = DateTime.Now.AddDays(-1);
        data.Year = yesterday.Year;
        data.Month = yesterday.Month;
        data.Day = yesterday.Day;
        // NewDay is cleared so the check shows it setting the flag.
        data.NewDay = 0;
        Assert.True(ProxyManager.playerDataProxy.CheckStartLoginReward());
        Assert.Equal(1, data.NewDay);
        Assert.Equal(DateTime.Now.Day, data.Day);
        // A second check on the same day gives nothing.
        Assert.False(ProxyManager.playerDataProxy.CheckStartLoginReward());
    }

    // Trial hero, VIP and discount countdowns get milliseconds; the label builder is reused every frame.
    [Fact]
    public void CountdownsShowDaysHoursMinutesSeconds()
    {
        long day, hour, minute, second, millisecond;
        // 26 h 3 min 4 s 5 ms = 93,784,005 ms, split as 1 d 2 h 3 min 4 s 5 ms.
        Utility.FormatTime(((26L * 60 + 3) * 60 + 4) * 1000 + 5, out day, out hour, out minute, out second, out millisecond);
        Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, new[] { day, hour, minute, second, millisecond });

        StringBuilder builder = new StringBuilder();
        Utility.FormatTimeBuilder(builder, day, hour, minute, second);
        Assert.Equal("1d 02:03:04", builder.ToString());
        // Without a day the "1d" is left out; two calls leave one "02:03:04", so each call clears
        // the builder.
        Utility.FormatTimeBuilder(builder, hour, minute, second);
        Utility.FormatTimeBuilder(builder, hour, minute, second);
        Assert.Equal("02:03:04", builder.ToString());

        // energy and daily-reward timers get seconds
        int h, m, s;
        // 3725 s = 1 h 2 min 5 s.
        Utility.GetLocal24HR(3725, out h, out m, out s);
        Assert.Equal(new[] { 1, 2, 5 }, new[] { h, m, s });
    }
}
