using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DataTests
{
    string mDir;

    public DataTests()
    {
        mDir = Path.Combine(Path.GetTempPath(), "data-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(mDir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", mDir);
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

    // Starts the game as the player does, until the tables are loaded and the player record is made or read
    static void StartGame()
    {
        ProxyManager.cottageGameDataProxy = null;
        EngineHost.LoadFirstScene();
        Assert.True(RunUntil(() => DriverManager.UpdateResourcesComplete && ProxyManager.cottageGameDataProxy != null, 60f), "data loaded");
    }

    static int ShippedRows(string file)
    {
        string text = File.ReadAllText(Path.Combine(EngineHost.AssetsPath, "Resources", "xml", file));
        return Regex.Matches(text, "<RECORD>").Count;
    }

    // BaseDataManager.InitBaseData loads every table over frames at start; each proxy holds all the rows of its file
    [Fact]
    public void EveryTableLoadsAtStart()
    {
        StartGame();

        Assert.Equal(ShippedRows("skill.xml"), ProxyManager.skillDataProxy.mData.Count);
        Assert.Equal(ShippedRows("shop.xml"), ProxyManager.shopDataProxy.mData.Count);
        Assert.Equal(ShippedRows("Heros.xml"), ProxyManager.heroDataProxy.mData.Count);
        Assert.Equal(ShippedRows("duplicates.xml"), ProxyManager.cottageDataProxy.mData.Count);
        Assert.Equal(ShippedRows("enemy.xml"), ProxyManager.monsterDataProxy.mData.Count);
        Assert.Equal(ShippedRows("buff.xml"), ProxyManager.buffDataProxy.mData.Count);
        Assert.Equal(ShippedRows("gift.xml"), ProxyManager.giftDataProxy.mData.Count);
        Assert.Equal(ShippedRows("unlimitedduplicates.xml"), ProxyManager.unlimitedCottageDataProxy.mData.Count);
        Assert.Equal(ShippedRows("music.xml"), ProxyManager.musicBeatProxy.mData.Count);
        Assert.Equal(ShippedRows("talent.xml"), ProxyManager.talentDataProxy.mData.Count);
        Assert.Equal(ShippedRows("towerdefence.xml"), ProxyManager.towerDefneceProxy.mData.Count);
        Assert.Equal(ShippedRows("items.xml"), ProxyManager.itemProxy.mData.Count);
        Assert.Equal(ShippedRows("task.xml"), ProxyManager.taskProxy.mData.Count);
        Assert.Equal(ShippedRows("achivement.xml"), ProxyManager.achivementProxy.mData.Count);
        Assert.Equal(ShippedRows("unlock.xml"), ProxyManager.unlockTemplateProxy.mData.Count);
        Assert.Equal(ShippedRows("lottery.xml"), ProxyManager.lotteryProxy.mData.Count);
        Assert.Equal(ShippedRows("VIPSubscription.xml"), ProxyManager.VipConfigProxy.mData.Count);
        // DataConfig is read by position: one row per DATA_CONFIG_DEFINES id, in order
        Assert.Equal(Enum.GetValues(typeof(DATA_CONFIG_DEFINES.ID)).Length, ProxyManager.dataConfigProxy.mData.Count);
        Assert.Equal("POWER_LIMIT", ProxyManager.dataConfigProxy.mData[(int)DATA_CONFIG_DEFINES.ID.POWER_LIMIT].ID);
        Assert.Equal(10, ProxyManager.dataConfigDataProxy.PowerLimit);
        Assert.Equal(GiftBagType.Newcommer, ProxyManager.dataConfigDataProxy.GetNewcommerGiftData().type);
    }
}
