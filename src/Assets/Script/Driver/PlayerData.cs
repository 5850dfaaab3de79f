using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player record, saved by PlayerDataPrefs (BinaryFormatter + zip) and synced with the server
/// </summary>
[Serializable]
public class PlayerData
{
    public Player MainPlayer;
    public List<HeroData> heroes;
    public List<BagItem> Items;

    //cottage progress
    public List<CottageData> EasyCottages;
    public List<CottageData> HardCottages;
    public List<int> EasyChapters;
    public List<int> HardChapters;

    //tasks
    public List<TaskData> tasks;            //today's daily tasks
    public List<TaskData> achivements;
    public List<TaskData> facebookTasks;
    public List<DailyTaskData> DailyTaskDataList;

    public List<int> musics;
    public bool[] ItemSlots;                //the two extra item slots of a cottage

    //daily login reward: one RewardStatus per box
    public int[] loginReward;
    public int Year;
    public int Month;
    public int Day;
    public int NewDay;
    public bool GetDailyReward;
    public int DailyRewardItemId;
    public int WatchedDailyRewardAd;
    public int WatchAdCount;                //ads watched today
    public bool VipDailyReward;

    //energy, seconds
    public long ConsumeEnergyTime;
    public long RecoverEnergyTime;

    public bool TrailHero;
    public long TrailHeroDuration;          //end of the trial, ms

    public int RecordVersion;
    public int NoAds;
    public int RateUsState;

    //gift bags
    public List<int> TheChaptersOfGotGiftBag;
    public List<int> TheFacebookOfGotGiftBag;
    public List<int> PlayedStageEasy;
    public List<int> PlayedStageHard;
    public List<int> BuyedGiftbagCottagesEasy;
    public List<int> BuyedGiftbagCottagesHard;
    public List<LevelDieCount> LevelDieCount;
    public int CottageShowGiftbagCount;
    public int GuideNewGiftBagStep;
    public bool IsGotNewcommerGiftBag;
    public bool IsLookedAd;

    //facebook
    public bool IsFacebookShare;
    public bool IsGotFacebookShareReward;
    public bool IsBindedFB;

    //guide and tips
    public GUIDE_STEP GuideFlowStep;
    public bool CompleteNewGameGuide;
    public bool GuideCottageOnce;
    public bool GuidePlayComplete;
    public bool TipsShop;
    public bool TipsHeroSelect;
    public bool TipsInfiniteLevelFlag;
    public bool TipsEventThanksgiving;

    /// <summary>
    /// A new record: the original hero, full energy and the achievements of achivement.xml
    /// </summary>
    public void Init()
    {
        MainPlayer = new Player();
        MainPlayer.power = GameDefine.DEFAULT_POWER_COUNTS;
        heroes = new List<HeroData>();
        HeroData hero = new HeroData(101, 1);
        hero.status = 1;
        heroes.Add(hero);
        Items = new List<BagItem>();
        EasyCottages = new List<CottageData>();
        HardCottages = new List<CottageData>();
        EasyChapters = new List<int>();
        HardChapters = new List<int>();
        tasks = new List<TaskData>();
        achivements = new List<TaskData>();
        ProxyManager.achivementProxy.mData.ForEach((x) => { achivements.Add(new TaskData(x)); });
        facebookTasks = new List<TaskData>();
        DailyTaskDataList = new List<DailyTaskData>();
        musics = new List<int>();
        // Two slots, so the index must be 0 or 1. IsUnlockItemSlot and UnlockItemSlot throw
        // IndexOutOfRangeException for any other index.
        ItemSlots = new bool[2];
        loginReward = new int[3];
        TheChaptersOfGotGiftBag = new List<int>();
        TheFacebookOfGotGiftBag = new List<int>();
        PlayedStageEasy = new List<int>();
        PlayedStageHard = new List<int>();
        BuyedGiftbagCottagesEasy = new List<int>();
        BuyedGiftbagCottagesHard = new List<int>();
        LevelDieCount = new List<LevelDieCount>();
    }

    /// <summary>
    /// A new day: login reward boxes, ad counters and daily tasks start again
    /// </summary>
    public void InitTimeLimitData()
    {
        // Needs loginReward and tasks to be non-null, from Init or a loaded record. Every box is
        // set to FREE, however many there are.
        for (int i = 0; i < loginReward.Length; i++)
        {
            loginReward[i] = (int)RewardStatus.FREE;
        }
        NewDay = 1;
        GetDailyReward = true;
        DailyRewardItemId = -1;
        WatchedDailyRewardAd = 0;
        WatchAdCount = 0;
        VipDailyReward = false;
        tasks.Clear();
        TaskGameDataProxy.NewDay = true;
    }

    public void SaveDate()
    {
        // Fills Year, Month and Day through the out parameters.
        Utility.GetCurrentDate(out Year, out Month, out Day);
    }

    public void SaveEnergyData()
    {
        // ConsumeEnergyTime is a long, so it is stored as a string because PlayerPrefs.SetInt
        // holds only an int.
        PlayerPrefs.SetString(GameDefine.KEY_CONSUME_ENERGY_TIME, ConsumeEnergyTime.ToString());
        PlayerPrefs.SetInt(GameDefine.KEY_ENERGY, MainPlayer.power);
    }

    public void ReadEnergyData()
    {
        // The current values are the defaults, so a missing key leaves the field unchanged.
        // long.Parse throws if the stored string is not a number.
        ConsumeEnergyTime = long.Parse(PlayerPrefs.GetString(GameDefine.KEY_CONSUME_ENERGY_TIME, ConsumeEnergyTime.ToString()));
        MainPlayer.power = PlayerPrefs.GetInt(GameDefine.KEY_ENERGY, MainPlayer.power);
    }

    public int GetPowerLimit()
    {
        // Without VIP the energy limit is always 5.
        return ProxyManager.playerDataProxy.IsActivateVIP() ? ProxyManager.dataConfigDataProxy.PowerLimit : 5;
    }

    //the facebook like/invite tasks of task.xml the record does not have yet
    public void AddFacebookTask(bool save = true)
    {
        // Tasks are matched by taskId, so repeated calls add only templates not yet present. With
        // save true, the whole record is written afterwards.
        List<UNetPkg.TaskTemplate> templates = ProxyManager.taskProxy.mData;
        for (int i = 0; i < templates.Count; i++)
        {
            int id = templates[i].Id;
            if ((templates[i].Type == (int)TaskType.FacebookLike || templates[i].Type == (int)TaskType.FacebookInvite) && !facebookTasks.Exists((x) => { return x.taskId == id; }))
            {
                facebookTasks.Add(new TaskData(templates[i]));
            }
        }
        if (save)
        {
            Utility.SaveData();
        }
    }

    public bool ExistDailyTask(int id)
    {
        return DailyTaskDataList.Exists((x) => { return x.Id == id; });
    }

    public bool CompleteDailyTask(int id)
    {
        DailyTaskData data = DailyTaskDataList.Find((x) => { return x.Id == id; });
        return data != null && data.Completed;
    }

    public int GetCompletedDailyTaskCount()
    {
        return DailyTaskDataList.FindAll((x) => { return x.Completed; }).Count;
    }

    /// <summary>
    /// Creates the entry if it is missing. subType is used only when creating one.
    /// </summary>
    public void SetDailyTaskComplete(int id, int subType)
    {
        DailyTaskData data = DailyTaskDataList.Find((x) => { return x.Id == id; });
        if (data == null)
        {
            data = new DailyTaskData(id, subType);
            DailyTaskDataList.Add(data);
        }
        data.Completed = true;
    }

    public void ResetCompletedDailyTask()
    {
        DailyTaskDataList.ForEach((x) => { x.Reset(); });
    }

    //a level's track once the level is cleared (a best score kept for it); the festival and special tracks once added
    public bool HasMusic(int id)
    {
        // An easy cottage below GUIDE_COTTAGE_ID with a highScore above 0 counts even when its id
        // is not in musics. Hard cottages are not checked.
        return musics.Contains(id) || (id < GameDefine.GUIDE_COTTAGE_ID && EasyCottages.Exists((x) => { return x.cottageID == id && x.highScore > 0; }));
    }

    public void AddMusic(int id)
    {
        if (!musics.Contains(id))
        {
            musics.Add(id);
        }
    }

    //an incentivized ad can be shown now; tells the player when not and he asked for one (the screens poll it quietly)
    public bool IsAdAvaliable(WAY_OF_WATCH way, bool showTip = false)
    {
        bool avaliable = AdNetworksManager.GetSingleton().IsAvailable(AD_TYPE.Incentivized);
        if (!avaliable && showTip)
        {
            Utility.ShowPopMessage(TEXT_DEFINES.ID.describe_02);
        }
        return avaliable;
    }

    //the player has not reached today's limit of watched ads
    public bool IsAvaliableAdCount(WAY_OF_WATCH way)
    {
        // WatchAdCount returns to 0 in InitTimeLimitData. With a limit of 5, a count of 4 gives
        // true and a count of 5 gives false.
        return WatchAdCount < ProxyManager.dataConfigDataProxy.AdLimitWatchCountWithFreeCoin;
    }

    public bool ShowAdWithIncentivized(WAY_OF_WATCH way)
    {
        // Always passes showTip, so the player sees describe_02 when no ad is ready. WatchAdCount
        // is not changed here.
        if (!IsAdAvaliable(way, true))
        {
            return false;
        }
        AdNetworksManager.GetSingleton().Show(AD_TYPE.Incentivized, way);
        return true;
    }

    public bool IsUnlockItemSlot(int index)
    {
        return ItemSlots[index];
    }

    public void UnlockItemSlot(int index)
    {
        ItemSlots[index] = true;
    }
}
