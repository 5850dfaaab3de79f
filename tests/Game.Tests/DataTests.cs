/*
 * Checks the game's data layer from a started game: the data tables loaded at start against the
 * rows of their shipped XML files, the saved player record across a restart, level and chapter
 * unlocking as levels are passed, and one achievement from progress to reward. Each test first
 * calls StartGame and then reads or changes state through ProxyManager's proxies, so the
 * assertions see the same state the game itself uses.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DataTests : GameHarness
{
    /// <summary>
    /// Counts the literal "&lt;RECORD&gt;" tags in a shipped XML file under
    /// AssetsPath/Resources/xml, so a file with no records gives 0. A missing file makes
    /// File.ReadAllText throw, which fails the test.
    /// </summary>
    static int ShippedRows(string file)
    {
        string text = File.ReadAllText(Path.Combine(EngineHost.AssetsPath, "Resources", "xml", file));
        return Regex.Matches(text, "<RECORD>").Count;
    }

    // At start (DriverManager, hot update done) BaseDataManager.InitBaseData loads every table over frames;
    // each proxy holds all the rows of its shipped file
    [Fact]
    public void EveryTableLoadsAtStart()
    {
        StartGame();

        // Each line pairs a shipped file with the proxy filled from it, so a proxy that drops or
        // repeats rows fails on its count.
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
        // The count alone cannot catch rows in the wrong order, so this checks that the row at
        // POWER_LIMIT's enum index carries that ID.
        Assert.Equal("POWER_LIMIT", ProxyManager.dataConfigProxy.mData[(int)DATA_CONFIG_DEFINES.ID.POWER_LIMIT].ID);
        Assert.Equal(10, ProxyManager.dataConfigDataProxy.PowerLimit);
        Assert.Equal(GiftBagType.Newcommer, ProxyManager.dataConfigDataProxy.GetNewcommerGiftData().type);
    }

    // A new record (original hero, no gold) is saved by Utility.SaveData as a password zip of the BinaryFormatter
    // record, and after a restart PlayerDataPrefs reads it back
    [Fact]
    public void NewRecordIsReadBackAfterRestart()
    {
        StartGame();
        PlayerData record = PlayerDataPrefs.GetSingleton().GetPlayerData();
        Assert.Equal(0, ProxyManager.playerDataProxy.mPlayer.gold);
        Assert.Equal(101, ProxyManager.heroGameDataProxy.GetMainHero().templateid);
        // A negative change adds gold here: 0 - (-250) leaves 250, which the read at 147 expects
        // after the restart.
        ProxyManager.playerDataProxy.GoldChange(-250);
        ProxyManager.bagDataProxy.AddItem(2, 3);
        Utility.SaveData();
        // Taken before the restart so that the later version can be compared with it; an equal
        // version also passes.
        int version = record.RecordVersion;
        string save = Path.Combine(Application.persistentDataPath, "RunMics");
        Assert.True(Ionic.Zip.ZipFile.IsZipFile(save));
        // ZipCrypto checks a password by one byte: a wrong one passing it (1 in 256) fails in the inflater instead
        Exception wrong = Record.Exception(() => ZipHelper.UnZipFile(save, "wrong"));
        Assert.True(wrong is Ionic.Zip.BadPasswordException || wrong is Ionic.Zlib.ZlibException, wrong?.ToString());

        // The reset drops the in-memory record, so the record read at 145 must come from the saved
        // file; the NotSame check below confirms it is a new object.
        EngineHost.Reset();
        StartGame();
        PlayerData read = PlayerDataPrefs.GetSingleton().GetPlayerData();
        Assert.NotSame(record, read);
        Assert.Equal(250, ProxyManager.playerDataProxy.mPlayer.gold);
        Assert.Equal(3, ProxyManager.bagDataProxy.GetItemCount(2));
        Assert.Equal(101, ProxyManager.heroGameDataProxy.GetMainHero().templateid);
        Assert.True(read.RecordVersion >= version);
    }

    // unlock.xml: the endless mode (chapter 9999) opens once level 1-3 is passed; each pass opens the next level
    [Fact]
    public void PassingLevelThreeUnlocksTheEndlessMode()
    {
        StartGame();
        // Every unlock query below asks about EASY, so the battle difficulty is set to match.
        BattleManager.DifficultyMode = DIFFICULTY_MODE.EASY;
        CottageGameDataProxy cottages = ProxyManager.cottageGameDataProxy;
        Assert.True(cottages.IsGuideLevel());
        Assert.Null(cottages.GetCottageData(DIFFICULTY_MODE.EASY, 1001));
        // This first pass is posted before any level is chosen; the loop then passes 1001 to 1003
        // in order.
        MessageDispatcher.PostMessage(RSMessageType.CottagePass);
        foreach (int level in new[] { 1001, 1002, 1003 })
        {
            // Checked before each pass, so the endless chapter must stay locked after passing 1001
            // and 1002 and open only after 1003.
            Assert.False(cottages.HasChapterUnlock(DIFFICULTY_MODE.EASY, 9999));
            cottages.CottageID = level;
            Assert.NotNull(cottages.GetCottageData(DIFFICULTY_MODE.EASY));
            // Records a score of 300 for the chosen level before its pass message is posted.
            cottages.RefreshCottageRecord(300);
            MessageDispatcher.PostMessage(RSMessageType.CottagePass);
        }
        Assert.True(cottages.HasChapterUnlock(DIFFICULTY_MODE.EASY, 9999));
        Assert.True(cottages.HasCottageUnlock(DIFFICULTY_MODE.EASY, 9999));
        // Passes on EASY leave HARD locked even at its first level, so unlocks are kept per
        // difficulty.
        Assert.False(cottages.HasCottageUnlock(DIFFICULTY_MODE.HARD, 1001));
    }

    // achivement.xml 5001: twenty defeated monsters achieve it; its reward "2,1:3,1" puts a potion and a revive in the bag
    [Fact]
    public void AchievementProgressesAndGivesItsReward()
    {
        StartGame();
        int error;
        TaskData achievement = ProxyManager.taskGameDataProxy.GetTaskData(5001, out error);
        Assert.Equal(0, error);
        // Nineteen defeats stay one short of the twenty needed, so the task must still be OPEN.
        for (int i = 0; i < 19; i++)
        {
            ProxyManager.taskGameDataProxy.TaskDataRefresh(Task_SubType.EnemyDefeat, 1, false);
        }
        Assert.Equal(TaskStatus.OPEN, achievement.status);
        // The twentieth defeat reaches the target and moves the task to ACHIEVE.
        ProxyManager.taskGameDataProxy.TaskDataRefresh(Task_SubType.EnemyDefeat, 1, false);
        Assert.Equal(TaskStatus.ACHIEVE, achievement.status);

        // Claiming moves the task to GOT and puts one of each reward item, ids 2 and 3, in the
        // bag.
        ProxyManager.taskGameDataProxy.GetReward(achievement);
        Assert.Equal(TaskStatus.GOT, achievement.status);
        Assert.Equal(1, ProxyManager.bagDataProxy.GetItemCount(2));
        Assert.Equal(1, ProxyManager.bagDataProxy.GetItemCount(3));
    }
}
