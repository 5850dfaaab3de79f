/*
 * Routes ad availability checks, fetch and show requests to FyberManager on Android or
 * HeyZapManager on iPhone, and applies the in-game reward once an ad finishes. AdFinish stores the
 * watch reason in the static WayofWatch before acting on it, and RecordWayofWatchAd reads that
 * same field to send its analytics event, so AdFinish has to run first for the event to match the
 * ad just watched. Pause and Resume silence FMOD audio around an ad and restore it afterwards.
 */
using UnityEngine;
using System;

public class AdNetworksManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetSingleton returns null before Awake or after
    /// destruction; IsInitialized tests exactly that.
    /// </summary>
    private static AdNetworksManager _instance = null;

    public static AdNetworksManager GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }
    /// <summary>
    /// There is no duplicate check, so the last instance to wake becomes the singleton.
    /// </summary>
    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {

    }
    /// <summary>
    /// Callers in this class pass 1 for the settlement reward and 2 for the not-enough-money
    /// reward; the gold goes straight to the player data proxy.
    /// </summary>
    public void AddGoldByAd(int gold, int type)
    {
        ProxyManager.playerDataProxy.AddGoldByAd(gold);
    }
    public System.Action LookedAd;
    /// <summary>
    /// Static, so it is shared by every instance and keeps the last way passed to AdFinish.
    /// </summary>
    public static WAY_OF_WATCH WayofWatch;
    public void AdFinish(WAY_OF_WATCH way)
    {
        WayofWatch = way;
        switch (WayofWatch)
        {
            case WAY_OF_WATCH.RewardGold:
                // Only this branch checks that its panel exists; the others call GetSingleton
                // directly, so their panels must already be loaded when the ad finishes.
                if (UIFreeCoin.IsInitialized())
                {
                    UIFreeCoin.GetSingleton().PlayForce();
                }
                break;
            case WAY_OF_WATCH.FreeCoinWithNoMoney:
                {
                    // The config value must hold at least two integers separated by ';'. For
                    // example "50;100" gives Random.Range(50, 100), which for ints returns 50 to
                    // 99 because the upper bound is exclusive. A non-numeric part makes
                    // Int32.Parse throw, and a single part makes the index lookup throw.
                    string[] coinNumbers = ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.AD_FREE_COIN_RANGE).Split(';');
                    AddGoldByAd(UnityEngine.Random.Range(Int32.Parse(coinNumbers[0]), Int32.Parse(coinNumbers[1])), 2);
                }
                break;
            case WAY_OF_WATCH.RefreshMission:
                UIDailyMission.GetSingleton().RefreshMission();
                break;
            case WAY_OF_WATCH.FreeCoinWithSettlement:
                // The integer Random.Range excludes RANDOM_GOLD_END_COUNT itself.
                AddGoldByAd(UnityEngine.Random.Range(GameDefine.RANDOM_GOLD_BEGIN_COUNT, GameDefine.RANDOM_GOLD_END_COUNT), 1);
                break;
            case WAY_OF_WATCH.DoubleDailyReward:
                // The flag is set before UpdateLoginReward so the refreshed panel reads the
                // watched state.
                PlayerDataPrefs.GetSingleton().GetPlayerData().WatchedDailyRewardAd = 1;
                UI7DayReward.GetSingleton().UpdateLoginReward();
                break;
            case WAY_OF_WATCH.Energy:
                var playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
                // The ad count is saved before the power change and analytics call.
                playerData.WatchAdCount += 1;
                Utility.SaveData();
                FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_item_use");
                ProxyManager.playerDataProxy.PowerChange(-1,true);
                GameAnalyticsManager.GetSingleton().OnPower(new []{"道具","广告"});
                break;
            
            case WAY_OF_WATCH.EventActivities:
                ProxyManager.playerDataProxy.RequestShopDiscount();
                UITown.GetSingleton().OpenEventActivityCottage(UIEvent.GetSingleton().CurrentEventCottageId, ENTER_TYPE.EVENT_TV_ACITIVITIES);
                break;
            case WAY_OF_WATCH.Shop:
            case WAY_OF_WATCH.CottageShop:
                // Shop and CottageShop share this branch. The ad-finish and availability messages
                // go out before GetRandomItem, and UpdateItemCount after it, so listeners see the
                // new count. SaveData then persists the incremented WatchAdCount.
                var data = PlayerDataPrefs.GetSingleton().GetPlayerData();
                data.WatchAdCount += 1;
                MessageDispatcher.PostMessage(RSMessageType.ItemUpdateWithAdFinish);
                MessageDispatcher.PostMessage(RSMessageType.RefreshAdItemAvaliable);
                ProxyManager.bagDataProxy.GetRandomItem();
                MessageDispatcher.PostMessage(RSMessageType.UpdateItemCount);
                Utility.SaveData();
                break;
            case WAY_OF_WATCH.HeroTrail:
                ProxyManager.heroGameDataProxy.OnTrailHero();
                break;
			// Revive grants nothing here.
			case WAY_OF_WATCH.Revive:
				break;
        }
    }

    /// <summary>
    /// Sends nothing for a way that has no case here, such as EventActivities.
    /// </summary>
    public void RecordWayofWatchAd()
    {
        switch (WayofWatch)
        {
            case WAY_OF_WATCH.CottageShop:
                GameAnalyticsManager.GetSingleton().OnAd(new[] { "观看广告", "关卡前"});
                break;
            case WAY_OF_WATCH.RewardGold:
                GameAnalyticsManager.GetSingleton().OnAd(new[] { "观看广告", "主城"});
                break;
            case WAY_OF_WATCH.FreeCoinWithSettlement:
                GameAnalyticsManager.GetSingleton().OnAd(new[] { "观看广告", "结算界面"});
                break;
            case WAY_OF_WATCH.RefreshMission:
                GameAnalyticsManager.GetSingleton().OnAd(new[] { "观看广告", "刷新任务"});
                break;
            case WAY_OF_WATCH.FreeCoinWithNoMoney:
                GameAnalyticsManager.GetSingleton().OnAd(new[] { "观看广告", "金币不足时"});
                break;
            case WAY_OF_WATCH.Shop:
                GameAnalyticsManager.GetSingleton().OnAd(new[] { "观看广告", "商店"});
                break;
            case WAY_OF_WATCH.DoubleDailyReward:
                GameAnalyticsManager.GetSingleton().OnAd(new[] { "观看广告", "双倍奖励"});
                break;
            case WAY_OF_WATCH.Energy:
                GameAnalyticsManager.GetSingleton().OnAd(new[] { "观看广告", "补充体力"});
                break;
            case WAY_OF_WATCH.Revive:
                GameAnalyticsManager.GetSingleton().OnAd(new[] { "观看广告", "复活"});
                break;
            case WAY_OF_WATCH.HeroTrail:
                GameAnalyticsManager.GetSingleton().OnAd(new[] { "观看广告", "复活"});
                break;
        }
    }

	public static bool TestAd = false;

    /// <summary>
    /// Any platform other than Android or iPhone reports every ad as available, for example the
    /// editor.
    /// </summary>
    public bool IsAvailable(AD_TYPE adType, string ads = null)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return FyberManager.GetSingleton().IsAvailable(adType, ads);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return HeyZapManager.GetSingleton().IsAvailable(adType, ads);
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// The Windows editor is also routed to FyberManager, so that singleton must exist in editor
    /// play; other platforms do nothing.
    /// </summary>
    public void Fetch(AD_TYPE adType, string tag = null)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            FyberManager.GetSingleton().Fetch(adType, tag);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            HeyZapManager.GetSingleton().Fetch(adType, tag);
        }
        else
        {
        }
    }

    /// <summary>
    /// Only Android and iPhone show ads. The Android path does not pass the tag.
    /// </summary>
    public void Show(AD_TYPE adType, WAY_OF_WATCH way, string tag = null)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            FyberManager.GetSingleton().Show(adType, way);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            HeyZapManager.GetSingleton().Show(adType, way, tag);
        }
        else
        {
        }
    }

    /// <summary>
    /// Music and effects are paused before the FMOD mixer is suspended.
    /// </summary>
    public void Pause()
    {
        FMODAudioPlayer.SharedInstance().PauseBackgroundMusic();
        FMODAudioPlayer.SharedInstance().PauseAllAudioEffect();
        FMODUnity.RuntimeManager.LowlevelSystem.mixerSuspend();
        Debug.Log("SD:SHOW");
    }

    /// <summary>
    /// The mixer resumes first. Music and effects are only resumed when Time.timeScale is not 0, so
    /// a game that was paused stays silent after the ad.
    /// </summary>
    public void Resume()
    {
        FMODUnity.RuntimeManager.LowlevelSystem.mixerResume();
        if (Time.timeScale != 0)
        {
            FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
            FMODAudioPlayer.SharedInstance().ResumeAllAudioEffect();
        }   
        Debug.Log("SD:HIDE");
    }
}
