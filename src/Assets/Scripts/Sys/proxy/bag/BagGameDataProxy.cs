/*
 * Keeps the player's item counts in the player data's Items list, applies an item's effect when
 * one is spent, and holds items picked before a cottage so that ProcessDelayUse spends them when
 * it starts. Spending an item lowers its count, runs ProcessItemUse, posts SingleItemChange and
 * saves. The item reward paths add to the counts and post the same message. Items that are neither
 * energy nor revive collect in CottageItem until ClearCottageItem empties it.
 */
using System;
using System.Collections.Generic;
using UNetPkg;
using UnityEngine;

//the player's bag: item counts, items chosen for the next cottage and their effects
public class BagGameDataProxy
{
	private List<BagItem> items;

	/// <summary>
	/// Filled by ProcessItemUse for ids outside the energy and revive cases, and emptied only by
	/// ClearCottageItem.
	/// </summary>
	public List<ItemTemplate> CottageItem = new List<ItemTemplate>();	//items in use in the current cottage

	public Dictionary<int, int> itemDelayUse = new Dictionary<int, int>();	//item template id -> item type, used when the cottage starts

	public BagGameDataProxy() {
		Init();
	}

	public void Init() {
		items = PlayerDataPrefs.GetSingleton().GetPlayerData().Items;
	}

	public void AddItem(int templateid, int count = 1) {
		// A template with no entry gets a new one, even for a count of 0. An existing entry has
		// the count added to it.
		BagItem item = items.Find((x) => { return x.modelId == templateid; });
		if(item == null) {
			items.Add(new BagItem(templateid, count));
		}
		else {
			item.count += count;
		}
	}

	public int GetItemCount(int templateid) {
		BagItem item = items.Find((x) => { return x.modelId == templateid; });
		return item == null ? 0 : item.count;
	}

	public void UseItem(int templateid) {
		BagItem item = items.Find((x) => { return x.modelId == templateid; });
		// With no entry, or a count already at zero, this returns with no effect, no message and
		// no save.
		if(item == null || item.count <= 0) {
			return;
		}
		item.count--;
		ProcessItemUse(templateid);
		MessageDispatcher.PostMessageWithParam(RSMessageType.SingleItemChange, templateid);
		Utility.SaveData();
	}

	//the effect of an item: energy, revive, or a cottage item for the battle
	public void ProcessItemUse(int templateid) {
		ItemTemplate template = ProxyManager.itemProxy.GetTemplateById(templateid);
		// The cast turns the template id itself into an ITEM_TYPE. Ids equal to ENERGY or REVIVE
		// get those effects, and every other id is added to CottageItem.
		switch((ITEM_TYPE)templateid) {
		case ITEM_TYPE.ENERGY:
			ProxyManager.playerDataProxy.PowerChange(-template.multiple, true);
			break;
		case ITEM_TYPE.REVIVE:
			UIRevivePop.GetSingleton().PlayCountDown();
			break;
		default:
			CottageItem.Add(template);
			break;
		}
	}

	public void AddItemByReward(int templateid, int count, string audioName) {
		AddItem(templateid, count);
		UIUtility.ShowItemConfirm(TEXT_DEFINES.ID.describe_03, ProxyManager.itemProxy.GetTemplateById(templateid).Icon, count);
		Utility.SaveData();
		FMODAudioPlayer.SharedInstance().PlaySoundEffect(audioName);
		MessageDispatcher.PostMessageWithParam(RSMessageType.SingleItemChange, templateid);
	}

	public void AddHeroByReward(int heroid) {
		ProxyManager.heroGameDataProxy.AddHero(heroid, true, true);
		Utility.SaveData();
	}

	public void GetDailyReward(int templateid, int count) {
		AddItem(templateid, count);
		MessageDispatcher.PostMessageWithParam(RSMessageType.SingleItemChange, templateid);
	}

	//reward of an ad watched in the shop: one random item sold in the shop
	public void GetRandomItem() {
		List<ItemTemplate> list = ProxyManager.itemProxy.mData.FindAll((x) => { return x.SellInShop == 1; });
		if(list.Count == 0) {
			return;
		}
		// The int overload of Random.Range leaves out its max, so the index stays within
		// 0..Count-1.
		ItemTemplate template = list[UnityEngine.Random.Range(0, list.Count)];
		AddItem(template.Id, 1);
		MessageDispatcher.PostMessageWithParam(RSMessageType.SingleItemChange, template.Id);
	}

	public bool ShowWeekHero(int type) {
		if(!HeroAdManager.GetSingleton().HeroAdAvaliableByPlatform()) {
			return false;
		}
		HeroAdManager.GetSingleton().ShowHeroAd();
		return true;
	}

	public void ClearCottageItem() {
		CottageItem.Clear();
	}

	public void AddDelayUse(int templateid, int type) {
		// The indexer replaces the stored type when the same template is chosen again, where Add
		// would throw.
		itemDelayUse[templateid] = type;
	}

	public void RemoveDelayUse(int templateid) {
		itemDelayUse.Remove(templateid);
	}

	public void ClearDelayUse() {
		itemDelayUse.Clear();
	}

	public bool IsDelayUseClear() {
		return itemDelayUse.Count == 0;
	}

	public bool IsExistDelayUse(int templateid) {
		return itemDelayUse.ContainsKey(templateid);
	}

	public bool IsExistDelayUseType(int type) {
		return itemDelayUse.ContainsValue(type);
	}

	public int GetDelayUseItemTypeByTemplateId(int templateid) {
		int type;
		return itemDelayUse.TryGetValue(templateid, out type) ? type : -1;
	}

	//the items chosen before the cottage are used when it starts
	public void ProcessDelayUse() {
		// Each chosen template is spent once. UseItem skips templates with no count left, and all
		// the choices are cleared afterwards.
		foreach(int templateid in new List<int>(itemDelayUse.Keys)) {
			UseItem(templateid);
		}
		ClearDelayUse();
	}
}
