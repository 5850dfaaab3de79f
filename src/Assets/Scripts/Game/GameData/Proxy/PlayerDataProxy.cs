/*
 * Holds the player's session state and wraps the saved PlayerData from PlayerDataPrefs, so most
 * reads and writes go straight through to that singleton. Gold, money and power each change
 * through one checked path: an enough-check, a subtraction where a negative cost grants, then an
 * RSMessageType broadcast so listeners refresh. VIP state sets discounts, the gold bonus and the
 * power cap; on Android and the Windows editor it comes from VIPType, elsewhere from the config
 * proxy and SubscriptionManager. The constructor calls Init, which binds mPlayer and runs the
 * daily date check, so PlayerDataPrefs must be loaded first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places a scene can return to; GetBackTypeWithSpecialCottage maps ENTER_TYPE onto the first three
/// and falls back to INFINITE.
/// </summary>
public enum BACK_TYPE
{
	INFINITE,
	EVENT_ACTIVITY,
	EVENT_TV_ACTIVITIES,
	TOWN,
	MAP_COTTAGE,
	MAP_COTTAGE_RESTART,
	MAP_COTTAGE_NEXT,
	NEXT_COTTAGE_GUIDE,
	INFINITE_EXIT
}

public class PlayerDataProxy
{
	/// <summary>
	/// Points at PlayerData.MainPlayer, so gold, money and power changes made here land in the
	/// saved data object; Init sets it.
	/// </summary>
	public Player mPlayer;

	public float MusicVolume = 1f;

	public float SoundEffectVolume = 1f;

	public int PopupSpAd;

	public int PlayerSuccessCountForRateUs;

	/// <summary>
	/// One flag per chapter, indexed chapter - 1; 1 once the unlock text has been shown, stored
	/// under "UnlockMusicCottageText" plus the index.
	/// </summary>
	public int[] ShowMusicCottageUnlockText = new int[6];

	public bool GuideChooseItemComplete;

	public int UnlockNewMusic;

	public bool GuideItemComplete;

	public bool GuideItemOnce;

	/// <summary>
	/// Per-item discount percentages, where 100 means full price; GetDiscountByItemId falls back to
	/// 100 for items not listed.
	/// </summary>
	public List<DiscountItem> DiscountItemList = new List<DiscountItem>();

	public ENTER_TYPE EnterType;

	public long ShopDiscountRemainingTime;

	public long SpecialCottageRemainingTime;

	public int SpecialCottageId;

	public string SpecialCottageSpriteName;

	/// <summary>
	/// 0 means no VIP. On Android, types 1 and 3 use the golden values and any other nonzero type
	/// the diamond values, while IsDiamondVIP accepts only 2.
	/// </summary>
	public int VIPType;

	/// <summary>
	/// CheckVIPExpired takes 1000 off this on each call and ends the VIP at zero or below.
	/// </summary>
	public long VIPRemainingTime;

	public bool VipActiviteSuccess;

	public int AddCoinsByRedeemCode;

	public int ReviveCount;

	public bool ActiviteTripVIP;

	[HideInInspector]
	public float powerRevealTimer;

	[HideInInspector]
	public float loginRewardTimer;

	public PlayerDataProxy()
	{
		Init();
	}

	public void CheckVIPExpired()
	{
		if (VIPType == 0)
		{
			return;
		}
		// VIP ending clamps the time to 0 and sets power back to the base 5 through ResetPower,
		// dropping any power banked above 5.
		VIPRemainingTime -= 1000L;
		if (VIPRemainingTime <= 0)
		{
			VIPType = 0;
			Debug.Log("VIP");
			VIPRemainingTime = 0L;
			ResetPower();
		}
	}

	public void CheckVIPDailyReward()
	{
		// The flag is set before the panel opens, so repeat calls do nothing while VipDailyReward
		// stays true.
		if (VIPType == 2 && !PlayerDataPrefs.GetSingleton().GetPlayerData().VipDailyReward)
		{
			PlayerDataPrefs.GetSingleton().GetPlayerData().VipDailyReward = true;
			UIPanelManager.Instance.OpenUI("UIVIPReward");
		}
	}

	public int GetVIPGoldAdded()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
		{
			return GetGoldAddedByAndroid();
		}
		return ProxyManager.dataConfigDataProxy.VIPGoldAdded;
	}

	public int GetVipDiscount()
	{
		// Without VIP this returns 100, which leaves prices unchanged when multiplied in
		// GetFinalDiscountByItemId.
		return (!IsActivateVIP()) ? 100 : GetVipDiscountByPlatform();
	}

	private int GetVipDiscountByPlatform()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
		{
			return GetDiscountByAndroid();
		}
		return ProxyManager.dataConfigDataProxy.VIPDiscount;
	}

	public int GetDiscountByAndroid()
	{
		// VIPType 1 or 3 reads the golden discount; 2 or any other value reads the diamond one.
		return (VIPType != 1 && VIPType != 3) ? ProxyManager.VipSubscriptionDataProxy.DiamondVIPDiscount : ProxyManager.VipSubscriptionDataProxy.GoldenVIPDiscount;
	}

	public int GetGoldAddedByAndroid()
	{
		return (VIPType != 1 && VIPType != 3) ? ProxyManager.VipSubscriptionDataProxy.DiamondVIPGoldAdded : ProxyManager.VipSubscriptionDataProxy.GoldenVIPGoldAdded;
	}

	public void RequestCheckVIPMsg(bool show = false)
	{
		HttpNetManager.Instance.GetHttpMessage<CheckVIPSubscriptionMsg>(PBMessage.MsgType.CheckVipSubscription).SendMessage(show);
	}

	public void TrailVIP()
	{
		// The trial request sends type "3", and ActiviteVIPSubscription clears this flag, so it
		// records which kind of activation was sent last.
		ActiviteTripVIP = true;
		HttpNetManager.Instance.GetHttpMessage<ActivateVIPSubscriptionMsg>(PBMessage.MsgType.ActiviteVipSubscription).SendMessage(true, "3");
	}

	public void ActiviteVIPSubscription(int type)
	{
		ActiviteTripVIP = false;
		HttpNetManager.Instance.GetHttpMessage<ActivateVIPSubscriptionMsg>(PBMessage.MsgType.ActiviteVipSubscription).SendMessage(true, type.ToString());
	}

	/// <summary>
	/// Linear scan where the first entry with a matching ItemId wins; returns 100 when the list has
	/// none.
	/// </summary>
	public int GetDiscountByItemId(int itemid)
	{
		int count = DiscountItemList.Count;
		for (int i = 0; i < count; i++)
		{
			DiscountItem discountItem = DiscountItemList[i];
			if (discountItem.ItemId == itemid)
			{
				return discountItem.Discount;
			}
		}
		return 100;
	}

	public int GetFinalDiscountByItemId(int itemid)
	{
		int discountByItemId = GetDiscountByItemId(itemid);
		int vipDiscount = ProxyManager.playerDataProxy.GetVipDiscount();
		// Two percentages combine with integer division: an item discount of 85 and a VIP discount
		// of 95 give 8075 / 100 = 80.
		return discountByItemId * vipDiscount / 100;
	}

	public void Init()
	{
		// Binding mPlayer must come before anything that reads gold or power; the login check then
		// resets time-limited data on a new day.
		mPlayer = PlayerDataPrefs.GetSingleton().GetPlayerData().MainPlayer;
		CheckStartLoginReward();
	}

	public void RequestShopDiscount()
	{
		HttpNetManager.Instance.GetHttpMessage<ShopDiscountMsg>(PBMessage.MsgType.ShopDiscount).SendMessage(false);
	}

	public void SetEnterType(ENTER_TYPE type)
	{
		EnterType = type;
	}

	public BACK_TYPE GetBackTypeWithSpecialCottage()
	{
		// Only the three listed enter types have their own back target; every other type returns
		// INFINITE.
		switch (ProxyManager.playerDataProxy.EnterType)
		{
		case ENTER_TYPE.INFINITE:
			return BACK_TYPE.INFINITE;
		case ENTER_TYPE.EVENT_LATEST_ACTIVITY:
			return BACK_TYPE.EVENT_ACTIVITY;
		case ENTER_TYPE.EVENT_TV_ACITIVITIES:
			return BACK_TYPE.EVENT_TV_ACTIVITIES;
		default:
			return BACK_TYPE.INFINITE;
		}
	}

	/// <summary>
	/// Only the failing case with pop set opens the warning panel; the check itself has no side
	/// effects.
	/// </summary>
	public bool HasEnoughGold(int cost, bool pop = true)
	{
		bool flag = mPlayer.gold >= cost;
		if (!flag && pop)
		{
			UIPanelManager.Instance.OpenUI("UIWarningCoin");
		}
		return flag;
	}

	public void Purchase(string productidentifier, float price, string propId = "")
	{
		DebugInfoWindow.GetInstance().DebugString = productidentifier + ",price:" + price + ",propId:" + propId;
		Debug.Log("product_identifier:" + productidentifier);
		PELTATIAAnalyticsManager.GetSingleton().OnPostPlayerOrderStart(PaymentManager.GetSingleton().CreateUniqueOrderId());
		PaymentManager.PurchaseAndroid(productidentifier, price, propId);
	}

	/// <summary>
	/// A positive cost spends gold and a negative cost grants it; a grant always passes the check
	/// while the balance is at least minus the cost.
	/// </summary>
	public bool GoldChange(int cost, string reason = "")
	{
		if (!HasEnoughGold(cost, false))
		{
			return false;
		}
		mPlayer.gold -= cost;
		// A cost of 0 reports no analytics but still posts the change message.
		if (cost > 0)
		{
			GameAnalyticsManager.GetSingleton().OnGoldConsume("数量", cost);
		}
		else if (cost < 0)
		{
			GameAnalyticsManager.GetSingleton().OnGoldGet("数量", cost, reason);
		}
		MessageDispatcher.PostMessage(RSMessageType.GoldOrMoneyChange);
		return true;
	}

	/// <summary>
	/// The grant methods below share one order: GoldChange with the negated amount, confirm popup,
	/// SaveData, sound, then analytics, differing in the first analytics code and in extras.
	/// </summary>
	public void AddGoldByRedeemCode(int gold, string audioName = "event:/SFX/GoldDrop")
	{
		ProxyManager.playerDataProxy.GoldChange(-gold, "广告");
		UIUtility.ShowItemConfirm(TEXT_DEFINES.ID.describe_03, "COIN", gold);
		Utility.SaveData();
		FMODAudioPlayer.SharedInstance().PlaySoundEffect(audioName);
		// Logged after SaveData, so the balance string is the total after the grant.
		GameAnalyticsManager.GetSingleton().PELTATIAOnGoldGet("4", gold.ToString(), "0", ProxyManager.playerDataProxy.mPlayer.gold.ToString());
	}

	public void AddGoldReard(int gold, string audioName = "event:/SFX/GoldDrop")
	{
		ProxyManager.playerDataProxy.GoldChange(-gold, "广告");
		UIUtility.ShowItemConfirm(TEXT_DEFINES.ID.describe_03, "COIN", gold);
		Utility.SaveData();
		FMODAudioPlayer.SharedInstance().PlaySoundEffect(audioName);
		GameAnalyticsManager.GetSingleton().PELTATIAOnGoldGet("3", gold.ToString(), "0", ProxyManager.playerDataProxy.mPlayer.gold.ToString());
		// This variant also reports a rate-us event along with the gold.
		GameAnalyticsManager.GetSingleton().OnRateUs("ANDROID", 1);
	}

	public void AddGoldMission(int gold)
	{
		ProxyManager.playerDataProxy.GoldChange(-gold, "每日任务");
		UIUtility.ShowItemConfirm(TEXT_DEFINES.ID.describe_03, "COIN", gold);
		Utility.SaveData();
		FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/GoldDrop");
		GameAnalyticsManager.GetSingleton().PELTATIAOnGoldGet("3", gold.ToString(), "0", ProxyManager.playerDataProxy.mPlayer.gold.ToString());
	}

	public void AddGoldByCurrency(int gold)
	{
		ProxyManager.playerDataProxy.GoldChange(-gold, "广告");
		UIUtility.ShowItemConfirm(TEXT_DEFINES.ID.describe_03, "COIN", gold);
		Utility.SaveData();
		GameAnalyticsManager.GetSingleton().PELTATIAOnGoldGet("2", gold.ToString(), "0", ProxyManager.playerDataProxy.mPlayer.gold.ToString());
	}

	public void AddGoldByAd(int gold)
	{
		ProxyManager.playerDataProxy.GoldChange(-gold, "广告");
		UIUtility.ShowItemConfirm(TEXT_DEFINES.ID.describe_03, "COIN", gold);
		PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
		// Incremented before SaveData so the new ad count is stored with the gold.
		playerData.WatchAdCount++;
		Utility.SaveData();
		FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/GoldDrop");
		MessageDispatcher.PostMessage(RSMessageType.UpdateAdDailyReward);
		GameAnalyticsManager.GetSingleton().PELTATIAOnGoldGet("3", gold.ToString(), "0", ProxyManager.playerDataProxy.mPlayer.gold.ToString());
	}

	/// <summary>
	/// Returns false and charges nothing when funds are short; the popup flag controls whether the
	/// shortage panels appear.
	/// </summary>
	public bool ProcessCost(PriceType pricetype, int cost, bool popup = true)
	{
		switch (pricetype)
		{
		case PriceType.Gold:
			if (HasEnoughGold(cost, popup))
			{
				GoldChange(cost);
			}
			else
			{
				// The no-coin sound plays only for gold shortfalls, whether or not a popup is
				// shown.
				FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_NO_COIN");
				return false;
			}
			break;
		case PriceType.Money:
			if (HasEnoughMoney(cost, popup))
			{
				MoneyChange(cost);
			}
			else
			{
				return false;
			}
			break;
		}
		return true;
	}

	public void ReadPlayerPrefs()
	{
		// Defaults apply on first launch: volumes 1, no new music, and a success count of 1.
		MusicVolume = PlayerPrefs.GetFloat("music_volume", 1f);
		SoundEffectVolume = PlayerPrefs.GetFloat("soundeffect_volume", 1f);
		UnlockNewMusic = PlayerPrefs.GetInt("UnlockNewMusic", 0);
		PlayerSuccessCountForRateUs = PlayerPrefs.GetInt("PlayerSuccessRateUs", 1);
		for (int i = 0; i < ShowMusicCottageUnlockText.Length; i++)
		{
			ShowMusicCottageUnlockText[i] = PlayerPrefs.GetInt("UnlockMusicCottageText" + i, 0);
		}
	}

	public void SaveUnlockNewMusic()
	{
		PlayerPrefs.SetInt("UnlockNewMusic", UnlockNewMusic);
	}

	public void SavePlayerSuccessCountForRateUs()
	{
		// Incremented before storing, so the saved value always matches the field.
		PlayerSuccessCountForRateUs++;
		PlayerPrefs.SetInt("PlayerSuccessRateUs", PlayerSuccessCountForRateUs);
	}

	public void SaveShowUnlockMusicCottageText(int chapter)
	{
		// chapter is 1-based: chapter 1 sets index 0 and key "UnlockMusicCottageText0".
		if (chapter - 1 < ShowMusicCottageUnlockText.Length)
		{
			ShowMusicCottageUnlockText[chapter - 1] = 1;
		}
		PlayerPrefs.SetInt("UnlockMusicCottageText" + (chapter - 1), ShowMusicCottageUnlockText[chapter - 1]);
	}

	public void ReadGuideData()
	{
	}

	public void WriteGuideData()
	{
	}

	public bool IsActivateVIP()
	{
		// On Android and the editor, any nonzero VIPType counts as active.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
		{
			return VIPType != 0;
		}
		return SubscriptionManager.GetSingleton().IsHasVIPPermission();
	}

	public bool IsDiamondVIP()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
		{
			return VIPType == 2;
		}
		// Off Android, any VIP permission also counts as diamond.
		return SubscriptionManager.GetSingleton().IsHasVIPPermission();
	}

	public bool PowerFull()
	{
		if (IsActivateVIP())
		{
			// The VIP cap comes from config; without VIP the cap is 5.
			return ProxyManager.playerDataProxy.mPlayer.power >= ProxyManager.dataConfigDataProxy.PowerLimit;
		}
		return ProxyManager.playerDataProxy.mPlayer.power >= 5;
	}

	public bool HasEnoughMoney(int cost, bool pop = true)
	{
		bool flag = mPlayer.money >= cost;
		if (!flag && pop)
		{
			UIUtility.PopupConfirm("NO ENOUGH MONEY");
		}
		return flag;
	}

	/// <summary>
	/// Same sign rule as GoldChange: a negative cost adds money and a zero cost only posts the
	/// change message.
	/// </summary>
	public bool MoneyChange(int cost)
	{
		if (!HasEnoughMoney(cost, false))
		{
			return false;
		}
		mPlayer.money -= cost;
		if (cost > 0)
		{
			GameAnalyticsManager.GetSingleton().OnMoneyConsume("数量", cost);
		}
		else if (cost < 0)
		{
			GameAnalyticsManager.GetSingleton().OnMoneyGet("数量", cost);
		}
		MessageDispatcher.PostMessage(RSMessageType.GoldOrMoneyChange);
		return true;
	}

	public bool HasEnoughPower(int cost)
	{
		return mPlayer.power >= cost;
	}

	public int GetHeroPower()
	{
		return mPlayer.power;
	}

	/// <summary>
	/// Fills power to the config cap and clears the recovery start time, so the UI timers read
	/// "--:--:--".
	/// </summary>
	public void FullVIPower()
	{
		PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
		mPlayer.power = ProxyManager.dataConfigDataProxy.PowerLimit;
		playerData.ConsumeEnergyTime = 0L;
		playerData.SaveEnergyData();
		MessageDispatcher.PostMessageWithParam(RSMessageType.UpdateRecoverTime, "--:--:--");
		MessageDispatcher.PostMessageWithParam(RSMessageType.UpdateEnergy, "--:--:--");
		MessageDispatcher.PostMessage(RSMessageType.PowerChange);
	}

	public void ResetPower()
	{
		PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
		mPlayer.power = 5;
		playerData.ConsumeEnergyTime = 0L;
		playerData.SaveEnergyData();
		MessageDispatcher.PostMessage(RSMessageType.PowerChange);
	}

	/// <summary>
	/// A positive cost spends power and a negative one adds it; the result is then capped at
	/// PowerLimit with VIP or 5 without.
	/// </summary>
	public bool PowerChange(int cost, bool buy = false)
	{
		if (!HasEnoughPower(cost))
		{
			return false;
		}
		mPlayer.power -= cost;
		PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
		if (IsActivateVIP())
		{
			if (mPlayer.power >= ProxyManager.dataConfigDataProxy.PowerLimit)
			{
				mPlayer.power = ProxyManager.dataConfigDataProxy.PowerLimit;
			}
		}
		else if (mPlayer.power >= 5)
		{
			mPlayer.power = 5;
		}
		// This compares against PlayerData.GetPowerLimit, separate from the cap applied above; at
		// or above it the recovery timer is cleared.
		if (mPlayer.power >= PlayerDataPrefs.GetSingleton().GetPlayerData().GetPowerLimit())
		{
			playerData.ConsumeEnergyTime = 0L;
			MessageDispatcher.PostMessageWithParam(RSMessageType.UpdateRecoverTime, "--:--:--");
			MessageDispatcher.PostMessageWithParam(RSMessageType.UpdateEnergy, "--:--:--");
		}
		if (mPlayer.power < PlayerDataPrefs.GetSingleton().GetPlayerData().GetPowerLimit())
		{
			TimeManager.GetSingleton().AddUpdateExec(UpdatePowerReveal);
			// The recovery start time resets on a power gain, or when one spend drops power from
			// full: with a limit of 5, spending 1 from 5 leaves 4 = 5 - 1. Bought changes never
			// reset it.
			if ((cost < 0 || mPlayer.power == PlayerDataPrefs.GetSingleton().GetPlayerData().GetPowerLimit() - 1) && !buy)
			{
				playerData.ConsumeEnergyTime = Utility.GetCurrentLocalSecTime();
			}
		}
		else
		{
			TimeManager.GetSingleton().RemoveUpdateExec(UpdatePowerReveal);
		}
		playerData.SaveEnergyData();
		MessageDispatcher.PostMessage(RSMessageType.PowerChange);
		// Closes the energy potion popup on its own once power reaches the cap.
		if (ProxyManager.playerDataProxy != null && ProxyManager.playerDataProxy.PowerFull() && UIPanelManager.Instance.IsUIOpened("UIEnergy_potionPOP"))
		{
			UIEnergyPop.GetSingleton().CloseEnergyUIAutomaticly();
		}
		return true;
	}

	/// <summary>
	/// Entries are "id,count" pairs joined by ':'. "101,2:205,1" adds 2 of item 101 and 1 of item
	/// 205, and empty segments from doubled or trailing colons are skipped.
	/// </summary>
	public void GetReward(string rewardData)
	{
		string[] array = rewardData.Split(':');
		for (int i = 0; i < array.Length; i++)
		{
			if (!string.IsNullOrEmpty(array[i]))
			{
				int commaIndex = array[i].IndexOf(",");
				int itemId = int.Parse(array[i].Substring(0, commaIndex));
				int count = int.Parse(array[i].Substring(commaIndex + 1));
				ProxyManager.bagDataProxy.AddItem(itemId, count);
			}
		}
	}

	private void UpdatePowerReveal()
	{
	}

	private void CheckStartPower()
	{
	}

	public void GetReward(int index)
	{
		// Writes state 2 for that day; SetReward writes 1 and only over entries still at 0.
		PlayerDataPrefs.GetSingleton().GetPlayerData().loginReward[index] = 2;
	}

	/// <summary>
	/// Returns true when the stored date is missing or earlier than today, and then reinitialises
	/// the time-limited data and saves the new date.
	/// </summary>
	public bool CheckStartLoginReward()
	{
		PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
		// A stored year of 0 means no date has been saved yet, so it counts as a new day.
		if (playerData.Year == 0)
		{
			playerData.InitTimeLimitData();
			playerData.SaveDate();
			return true;
		}
		int Year;
		int Month;
		int Day;
		Utility.GetCurrentDate(out Year, out Month, out Day);
		bool flag = false;
		// Compares year, then month, then day: stored month 12 with today's month 1 of the next
		// year passes on the year check alone.
		if (Year > playerData.Year)
		{
			flag = true;
		}
		if (Year == playerData.Year)
		{
			if (Month > playerData.Month)
			{
				flag = true;
			}
			if (Month == playerData.Month && Day > playerData.Day)
			{
				flag = true;
			}
		}
		if (flag)
		{
			playerData.InitTimeLimitData();
			playerData.SaveDate();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Marks every entry from index 0 through day that is still 0 as 1 and stops at the first index
	/// past day; entries already 1 or 2 are kept.
	/// </summary>
	private void SetReward(int day)
	{
		IList<int> loginReward = PlayerDataPrefs.GetSingleton().GetPlayerData().loginReward;
		for (int i = 0; i < loginReward.Count; i++)
		{
			if (i <= day)
			{
				if (loginReward[i] == 0)
				{
					loginReward[i] = 1;
				}
				continue;
			}
			break;
		}
	}

	public bool IsGotNewcommerGiftBag()
	{
		return PlayerDataPrefs.GetSingleton().GetPlayerData().IsGotNewcommerGiftBag;
	}

	public void GotNewcommerGiftBag()
	{
		PlayerDataPrefs.GetSingleton().GetPlayerData().IsGotNewcommerGiftBag = true;
	}

	public void LookedAd()
	{
		PlayerDataPrefs.GetSingleton().GetPlayerData().IsLookedAd = true;
	}

	public bool IsFacebookShare()
	{
		return PlayerDataPrefs.GetSingleton().GetPlayerData().IsFacebookShare;
	}

	public void FacebookShare()
	{
		PlayerDataPrefs.GetSingleton().GetPlayerData().IsFacebookShare = true;
	}

	public bool IsGotFacebookShareReward()
	{
		return PlayerDataPrefs.GetSingleton().GetPlayerData().IsGotFacebookShareReward;
	}

	public void GotFacebookShareReward()
	{
		PlayerDataPrefs.GetSingleton().GetPlayerData().IsGotFacebookShareReward = true;
	}

	public bool IsFacebookGiftBagGot(int _taskId)
	{
		return PlayerDataPrefs.GetSingleton().GetPlayerData().TheFacebookOfGotGiftBag.Contains(_taskId);
	}

	/// <summary>
	/// Saves only when the task id is new, so repeat calls skip the write.
	/// </summary>
	public void FacebookGiftBagGot(int _taskId)
	{
		if (!PlayerDataPrefs.GetSingleton().GetPlayerData().TheFacebookOfGotGiftBag.Contains(_taskId))
		{
			PlayerDataPrefs.GetSingleton().GetPlayerData().TheFacebookOfGotGiftBag.Add(_taskId);
			Utility.SaveData();
		}
	}

	public bool IsBindedFB()
	{
		return PlayerDataPrefs.GetSingleton().GetPlayerData().IsBindedFB;
	}

	/// <summary>
	/// Stage ids are chapter * 1000 + slot. For cottage 3 on the left it counts played ids below
	/// 3000; on the right, played ids above 4000. The result is true when more stages are unlocked
	/// on that side than played there.
	/// </summary>
	public bool IsShowTips(int _cottageId, bool _isLeft, DIFFICULTY_MODE _mode)
	{
		int num;
		List<int> list = new List<int>();
		int num2 = 0;
		if (_mode == DIFFICULTY_MODE.EASY)
		{
			list = PlayerDataPrefs.GetSingleton().GetPlayerData().PlayedStageEasy;
		}
		else
		{
			list = PlayerDataPrefs.GetSingleton().GetPlayerData().PlayedStageHard;
		}
		if (_isLeft)
		{
			num = _cottageId * 1000;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] < num)
				{
					num2++;
				}
			}
		}
		else
		{
			num = (_cottageId + 1) * 1000;
			for (int j = 0; j < list.Count; j++)
			{
				if (list[j] > num)
				{
					num2++;
				}
			}
		}
		return GetUnlockCottageCount(_cottageId, _isLeft, _mode) > num2;
	}

	/// <summary>
	/// Left counts unlocked slots 1–6 of chapters 1 to _chapterId - 1; right counts chapters
	/// _chapterId + 1 to 6. Chapter 3 left checks 1001–1006 and 2001–2006.
	/// </summary>
	private int GetUnlockCottageCount(int _chapterId, bool _isLeft, DIFFICULTY_MODE _mode = DIFFICULTY_MODE.EASY)
	{
		int num = 0;
		if (_isLeft)
		{
			for (int i = 1; i < _chapterId; i++)
			{
				for (int j = 1; j <= 6; j++)
				{
					int cottageIndex = i * 1000 + j;
					if (ProxyManager.cottageGameDataProxy.HasCottageUnlock(_mode, cottageIndex))
					{
						num++;
					}
				}
			}
		}
		else
		{
			for (int k = 1 + _chapterId; k <= 6; k++)
			{
				for (int l = 1; l <= 6; l++)
				{
					int cottageIndex2 = k * 1000 + l;
					if (ProxyManager.cottageGameDataProxy.HasCottageUnlock(_mode, cottageIndex2))
					{
						num++;
					}
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Adds the id to the list for the mode at most once; nothing is saved here.
	/// </summary>
	public void PlayedCottage(int _cottageId, DIFFICULTY_MODE _mode)
	{
		if (_mode == DIFFICULTY_MODE.EASY)
		{
			if (!PlayerDataPrefs.GetSingleton().GetPlayerData().PlayedStageEasy.Contains(_cottageId))
			{
				PlayerDataPrefs.GetSingleton().GetPlayerData().PlayedStageEasy.Add(_cottageId);
			}
		}
		else if (!PlayerDataPrefs.GetSingleton().GetPlayerData().PlayedStageHard.Contains(_cottageId))
		{
			PlayerDataPrefs.GetSingleton().GetPlayerData().PlayedStageHard.Add(_cottageId);
		}
	}

	/// <summary>
	/// Hard mode, and any mode other than EASY, reads the hard list.
	/// </summary>
	public bool IsBuyedGiftBagInTheCottage(int _giftbagId, DIFFICULTY_MODE _mode)
	{
		List<int> list = new List<int>();
		if (_mode == DIFFICULTY_MODE.EASY)
		{
			list = PlayerDataPrefs.GetSingleton().GetPlayerData().BuyedGiftbagCottagesEasy;
		}
		else
		{
			list = PlayerDataPrefs.GetSingleton().GetPlayerData().BuyedGiftbagCottagesHard;
		}
		return list.Contains(_giftbagId);
	}

	/// <summary>
	/// Like PlayedCottage: duplicate ids are ignored and the change is not saved here.
	/// </summary>
	public void SaveBuyedGiftBagCottageId(int _giftbagId, DIFFICULTY_MODE _mode)
	{
		if (_mode == DIFFICULTY_MODE.EASY)
		{
			if (!PlayerDataPrefs.GetSingleton().GetPlayerData().BuyedGiftbagCottagesEasy.Contains(_giftbagId))
			{
				PlayerDataPrefs.GetSingleton().GetPlayerData().BuyedGiftbagCottagesEasy.Add(_giftbagId);
			}
		}
		else if (!PlayerDataPrefs.GetSingleton().GetPlayerData().BuyedGiftbagCottagesHard.Contains(_giftbagId))
		{
			PlayerDataPrefs.GetSingleton().GetPlayerData().BuyedGiftbagCottagesHard.Add(_giftbagId);
		}
	}
}
