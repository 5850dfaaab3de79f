/*
 * Applies shop purchases to the player's saved state. Buy and BuyItem charge in-game currency
 * through ProcessCost and grant the goods only after the charge succeeds.
 * AddPurchaseItemByProductIdentifier grants goods for a completed store purchase matched by
 * product identifier, with no charge. Heroes from every path go through AddNewHeroById, which
 * either turns a trial hero into an owned one or adds a new hero, then offers to equip it through
 * SetUpNewHeroDirectly. State lives in the proxies reached through ProxyManager and in
 * PlayerDataPrefs, and is persisted with Utility.SaveData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UNetPkg;
using Fyber;

public class ShopGameDataProxy {
	List<ShopItemData> shopItems;
	public ShopGameDataProxy() {
		shopItems = new List<ShopItemData>();
	}

	/// <summary>
	/// Returns false without granting anything when the player cannot pay; the amount charged is
	/// the discounted unit price times count, in the currency given by template.Coin.
	/// </summary>
	public bool Buy(UNetPkg.ShopTemplate template, int count ,  PAYMENT_TYPE type) {

		int price = 0;
		// A discount value of 100 keeps the list price; any other value is read as a percentage of
		// it, so Price 250 with 80 gives (int)(250 * 0.8) = 200, and the cast truncates, so Price
		// 99 at 50 gives 49.
		int val = ProxyManager.playerDataProxy.GetFinalDiscountByItemId(template.Itemsid);
		if(val == 100) {
			price = template.Price;
		}
		else {
			float p = val / 100.0f;
			price = (int)(template.Price * p);
		}
		Debug.Log("price:" + price);
		if(!ProcessCost((PriceType)template.Coin,price * count, string.Empty))
			return false;
		// Hero purchases grant one hero whatever count is, and Coin entries grant nothing here
		// beyond the charge already taken.
		ShopitemType st = (ShopitemType)template.Type;
		switch(st) {
			case ShopitemType.Hero:
			AddNewHero(template, type);

			break;
		case ShopitemType.Coin:
			break;
		case ShopitemType.Item:
		{
			// Only the Item branch uses count; it records analytics with the total price and posts
			// SingleItemChange with the item id so listeners can refresh that item.
			ProxyManager.bagDataProxy.AddItem(template.Itemsid, count);	

			GameAnalyticsManager.GetSingleton().OnShop(new object[]{"道具", template.Name });
			FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Buy_Item", false, false, false, 120);

			GameAnalyticsManager.GetSingleton().OnBonusPurchase(new object[]{ template.Name, count });
			GameAnalyticsManager.GetSingleton().OnItemPurchase(template.Name, count, price * count);

			MessageDispatcher.PostMessageWithParam(RSMessageType.SingleItemChange, template.Itemsid);
		}
			break;
		case ShopitemType.Gift:
				AddBuyGiftbagItem(template);
			break;
		}
		Utility.SaveData();
		return true;
	}

	//add buy giftbag awards, gold & item & hero
	public void AddBuyGiftbagItem(UNetPkg.ShopTemplate  template){
		GiftData data = ProxyManager.dataConfigDataProxy.GetGiftDataById (template.Itemsid);
		// The gift's coinCount is awarded under the fixed id 1000, then each listed item by its
		// own id and count; a nonzero heroId also grants that hero through the COIN payment path.
		GiftBagManager.Instance.AddGiftBagAward (1000, data.coinCount);

		
		for (int i = 0; i < data.items.Count; i++) {
			GiftBagManager.Instance.AddGiftBagAward(data.items[i].id, data.items[i].count);
		}
		if (data.heroId != 0) {
			AddNewHeroById(data.heroId, PAYMENT_TYPE.COIN);
		}

	}

	//爱贝充值成功后调用
	public void AddPurchaseItemByProductIdentifier(string productIdentifier, PAYMENT_TYPE type) {
		ShopTemplate template = ProxyManager.shopDataProxy.GetTemplateByProductIdentifier(productIdentifier);

		// Gift bags return early after recording the bag as bought for the current cottage and
		// difficulty and closing its panel, so none of the later checks run for them.
		if(template.Type == (int)ShopitemType.Gift){
			AddBuyGiftbagItem(template);
			ProxyManager.playerDataProxy.SaveBuyedGiftBagCottageId(ProxyManager.cottageGameDataProxy.CottageID, BattleManager.DifficultyMode);
			UIPanelManager.Instance.CloseUI("UIBuyGiftBag");
			return;
		}

		// Every hero entry with a matching identifier grants its hero; CurrencyPrice is reported
		// divided by 100, so 499 is sent to analytics as 4.99.
		for (int i = 0; i < ProxyManager.shopDataProxy.HeroItemData.Count; ++i) {
			ShopItemData itemData = ProxyManager.shopDataProxy.HeroItemData [i];
			if (itemData.ProductIdentifier == productIdentifier) {
				UNetPkg.ShopTemplate t = ProxyManager.shopDataProxy.GetTemplateByItemid(itemData.Id);
				ProxyManager.shopGameDataProxy.AddNewHero(t, type);	

				PaymentManager.GetSingleton().SetPaymentDataPrice(t.CurrencyPrice);

				AnalyticsManager.GetSingleton().OnEventPurchase(t.CurrencyPrice / 100.0f);
				if (UIPanelManager.Instance.IsUIOpened("UIShopPOP")) {
					UIShopItemDetail.GetSingleton().Refresh();
				}
			}
		}

		// One pass over all shop templates handles coin packs and the Itemsid 101 entry; a coin
		// pack must be Coin type, use currency 1 and not be the excluded identifier, and adds its
		// Price as gold.
		for(int i = 0; i < ProxyManager.shopDataProxy.mData.Count; i++) {
			UNetPkg.ShopTemplate t = ProxyManager.shopDataProxy.mData[i];
			if(t.Type == (int)ShopitemType.Coin && t.ProductIdentifier != "com.lannomex.runmusic.yx.disablead" && t.ProductIdentifier == productIdentifier && t.Coin == 1) {
				ProxyManager.playerDataProxy.AddGoldByCurrency(t.Price);

				AnalyticsManager.GetSingleton().OnEventPurchase(t.CurrencyPrice / 100.0f);

				PaymentManager.GetSingleton().SetPaymentDataPrice(t.CurrencyPrice);
				PaymentManager.GetSingleton().PaymentDataForBDC.AddCoin = t.Price;
			}
			if(t.Itemsid == 101 && t.ProductIdentifier == productIdentifier) {
				PlayerDataPrefs.GetSingleton().GetPlayerData().NoAds = 1;
				Utility.SaveData();
				UIUtility.PopupConfirm(Utility.GetString(TEXT_DEFINES.ID.describe_26));
				AnalyticsManager.GetSingleton().OnEventPurchase(t.CurrencyPrice / 100.0f);
				PaymentManager.GetSingleton().SetPaymentDataPrice(t.CurrencyPrice);
				MessageDispatcher.PostMessage(RSMessageType.NoAdsSoldOut);
			}
		}

		// VIP

		if(productIdentifier == ProxyManager.dataConfigDataProxy.VipGoldSKU || productIdentifier == ProxyManager.dataConfigDataProxy.VipDiamondSKU) {
			// The gold VIP SKU activates subscription level 1 and the diamond SKU level 2;
			// analytics use the locally stored price.
			float price = ProxyManager.shopDataProxy.GetLocalPriceByProductIdentifier(productIdentifier);
			AnalyticsManager.GetSingleton().OnEventPurchase(price / 100.0f);
			PaymentManager.GetSingleton().SetPaymentDataPrice(price);
			ProxyManager.playerDataProxy.ActiviteVIPSubscription(productIdentifier == ProxyManager.dataConfigDataProxy.VipGoldSKU ? 1 : 2);
		}
	}

	//传入type的目的是，付费类型不一样，从黑市打开页面关闭的时候，状态不一样，其他的地方调用此方法不用传入type
	public void AddNewHero(UNetPkg.ShopTemplate template,  PAYMENT_TYPE type = PAYMENT_TYPE.MONEY) {
		AddNewHeroById(template.Itemsid, type);
	}

	public void AddNewHeroById(int _heroId, PAYMENT_TYPE type = PAYMENT_TYPE.MONEY){
		bool isExist = ProxyManager.heroGameDataProxy.Exist(_heroId);
		// A hero already owned outright (Trail 0) returns early with no alert or sound; a trial
		// hero is converted by clearing Trail, and an unknown hero is added.
		if(isExist) {
			HeroData h = ProxyManager.heroGameDataProxy.SearchHero(_heroId);
			if(h.Trail == 0) {
				return; // already own this hero
			}
			h.Trail = 0;
			MessageDispatcher.PostMessage(RSMessageType.HeroChange);
		}
		else {
			ProxyManager.heroGameDataProxy.AddHero(_heroId, true);
		}
		Debug.Log(PlayerDataPrefs.GetSingleton().GetPlayerData().heroes.Count);
		
		GameAnalyticsManager.GetSingleton().OnShop(new object[]{"角色", _heroId});

		// The alert's callback receives _heroId, which SetUpNewHeroDirectly unboxes to equip the
		// hero.
		UIUtility.ShowTextAlert(TEXT_DEFINES.ID.IDC_setup_new_hero, new CallBack(SetUpNewHeroDirectly), _heroId);
		FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Buy_Hero", false, false, false, 120);
	}
	//领取免费三天试用卡连，将试用卡连直接装备
	public void AddNewHeroByTrail(int heroId) {
		// Any hero already present, trial or owned, is left alone, so a hero gets at most one
		// trial this way.
		if(ProxyManager.heroGameDataProxy.Exist(heroId)) {
			return;
		}
		ProxyManager.heroGameDataProxy.AddHeroByTrail(heroId);
		SetUpNewHeroDirectly(heroId);

		PlayerDataPrefs.GetSingleton().GetPlayerData().TrailHero = true;
		// The expiry is now plus TrailHeroConfig[1] times 60 * 1000, so a config value of 30 adds
		// 1,800,000 to the current local time.
		PlayerDataPrefs.GetSingleton().GetPlayerData().TrailHeroDuration = Utility.GetCurrentLocalTime() + ProxyManager.dataConfigDataProxy.TrailHeroConfig[1] * 60 * 1000;
		Utility.SaveData();
		UIHeroAltar.GetSingleton().ShopItemFreeAd.Refresh();
		HeroTemplate temp = ProxyManager.heroDataProxy.GetTemplateById(heroId);
	}

	public void SetUpNewHeroDirectly(System.Object data) {
		// data must hold a boxed int, or the cast throws.
		int heroId = (int)data;
		List<HeroData> heroes = new List<HeroData>();
		// Works on a copy of the hero list, equips the first hero whose template id matches, and
		// does nothing when none does.
		heroes.AddRange(ProxyManager.heroGameDataProxy.heroes);
		for(int i = 0; i < heroes.Count; i++) {
		
				if(heroes[i].templateid == heroId) {
						ProxyManager.heroGameDataProxy.SetMainHero(heroes[i]);
							break;
				}
			
		}
	}
	
	public void BuyItem(int templateid) {
		UNetPkg.ItemTemplate t = ProxyManager.itemProxy.GetTemplateById(templateid);

		// The amount comes from the shop entry for this item, but the currency comes from the item
		// template's PriceType; exactly one item is granted.
		ShopTemplate shopItem = Utility.GetItemPrice(t.Id);
		if(!ProcessCost((PriceType)t.PriceType, shopItem.Price, string.Empty))
			return;
		GameAnalyticsManager.GetSingleton().OnItemPurchase(shopItem.Name, 1, shopItem.Price);
		ProxyManager.bagDataProxy.AddItem(templateid, 1);
		FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Buy", false, false, false, 120);
		GameAnalyticsManager.GetSingleton().OnBonusPurchase(new object[]{ t.Name, 1 });
		MessageDispatcher.PostMessageWithParam(RSMessageType.SingleItemChange, templateid);
	}

	/// <summary>
	/// Deducts cost only after the matching balance check passes; an unaffordable Gold cost plays
	/// the no-coin sound, an unaffordable Money cost fails silently, and any other PriceType
	/// returns true with nothing deducted.
	/// </summary>
	public bool ProcessCost(PriceType pricetype, int cost , string reason = "") {
		switch(pricetype) {
		case PriceType.Gold:
			if(ProxyManager.playerDataProxy.HasEnoughGold(cost)) {
				ProxyManager.playerDataProxy.GoldChange(cost, reason);
			}
			else {
				FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_NO_COIN", false, false, false, 120);
				return false;
			}
			break;
		case PriceType.Money:
			if(ProxyManager.playerDataProxy.HasEnoughMoney(cost)) {
				ProxyManager.playerDataProxy.MoneyChange(cost);
			}
			else {
				return false;
			}
		break;
			
		}
		return true;
	}	
}
