using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop, the hero altar, VIP, the roulette, gift bags and event levels as the player reaches them from the town
public class ShopTests : GameHarness
{
    static PlayerData Record
    {
        get { return PlayerDataPrefs.GetSingleton().GetPlayerData(); }
    }

    static int Gold
    {
        get { return ProxyManager.playerDataProxy.mPlayer.gold; }
    }

    /// <summary>
    /// Returns the first live object of type T that matches, or null.
    /// </summary>
    static T Find<T>(Predicate<T> match) where T : UnityEngine.Object
    {
        return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), match);
    }

    // The town once the first guide is done (the guide keeps the shop, altar, VIP... locked until then)
    static void StartToOpenTown()
    {
        // The first start creates the record. The guide step is then saved, and the second start
        // rebuilds the town from that save.
        StartToTown();
        Record.GuideFlowStep = GUIDE_STEP.STEP_5;
        Utility.SaveData();
        StartToTown();
    }

    // A town building tapped by the player; the first tap of the shop/altar shows its tip only
    static void Tap(TownElementType type)
    {
        Click(Find<TownBuilding>(b => b.mElementType == type));
    }

    // The shop building asks the server for its discount: its answer (none) clears an earlier one, so the hero tab
    // lists the hero rows at full price;
    // a hero bought with gold after the confirm costs its price, joins the heroes and is kept in the record
    [Fact]
    public void HeroBoughtWithGoldInTheShopIsKept()
    {
        StartToOpenTown();
        UNetPkg.ShopTemplate row = ProxyManager.shopDataProxy.GetTemplateByItemid(102);
        // Sized so that paying the full price leaves exactly 100, as checked below; a discounted
        // buy would leave more.
        ProxyManager.playerDataProxy.GoldChange(-(row.Price + 100));
        // A stale 50% discount on the same hero, so the test sees the server's empty answer clear
        // it.
        ProxyManager.playerDataProxy.DiscountItemList.Add(new DiscountItem { ItemId = 102, Discount = 50 });   // an earlier answer
        Tap(TownElementType.Shop);
        // Two taps are needed: the first only shows the building's tip.
        Tap(TownElementType.Shop);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIShop.UIName), 5f), "shop");
        Assert.True(RunUntil(() => ProxyManager.playerDataProxy.DiscountItemList.Count == 0, 30f), "discount answer");
        Click(UIShop.GetSingleton().mToggleItems[0]);
        UIShopItem item = null;
        Assert.True(RunUntil(() => (item = Find<UIShopItem>(i => i.mtype == ShopitemType.Hero && i.ItemId == 102)) != null, 5f), "hero tab");
        // A full price here means the cleared discount is no longer applied.
        Assert.Equal(row.Price.ToString(), item.uiPrice.text);

        Click(item.buttonBuy);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIShopItemDetail.UIName), 2f), "hero popup");
        Assert.Equal(row.Price.ToString(), UIShopItemDetail.GetSingleton().LabelPriceGold.text);
        Click(UIShopItemDetail.GetSingleton().btnBuy);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UISecondConfirm.UIName), 2f), "confirm");
        // One frame lets the confirm pop-up set up before its button is clicked.
        EngineHost.Step();
        Click(UISecondConfirm.GetSingleton().btnConfirm);

        Assert.Equal(100, Gold);
        Assert.True(ProxyManager.heroGameDataProxy.Exist(102, true));
        // Starting again reloads from the save, so these checks show the gold and hero were kept.
        StartToTown();
        Assert.Equal(100, Gold);
        Assert.Contains(Record.heroes, h => h.templateid == 102);
    }

    // The altar (second tap; the first shows its tip) lists the heroes: one bought there with gold is set up on the
    // alert's ok; viewing the first hero and using it makes it the main hero again, kept in the record.
    // The hero trial goes through a rewarded ad: with no ad nothing is tried on.
    [Fact]
    public void AltarBuysViewsAndPicksTheMainHero()
    {
        StartToOpenTown();
        UNetPkg.ShopTemplate row = ProxyManager.shopDataProxy.GetTemplateByItemid(102);
        // Exactly the hero's price, so the buy below leaves 0.
        ProxyManager.playerDataProxy.GoldChange(-row.Price);
        Assert.Equal(101, ProxyManager.heroGameDataProxy.GetMainHero().templateid);
        Tap(TownElementType.Altar);
        Tap(TownElementType.Altar);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIHeroAltar.UIName), 5f), "altar");
        EngineHost.Step();

        Click(Find<UIHeroItem>(h => h.HeroId == 102).ShopHeroItem.buttonBuy);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIShopItemDetail.UIName), 2f), "hero popup");
        Click(UIShopItemDetail.GetSingleton().btnBuy);
        EngineHost.Step();
        Click(UISecondConfirm.GetSingleton().btnConfirm);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UITextPop.UIName), 2f), "set up alert");
        EngineHost.Step();
        Click(UITextPop.GetSingleton().btnBack);
        Assert.Equal(0, Gold);
        Assert.Equal(102, ProxyManager.heroGameDataProxy.GetMainHero().templateid);

        UIHeroItem first = Find<UIHeroItem>(h => h.HeroId == 101);
        Assert.True(first.AlterItem.gameObject.activeInHierarchy);
        Click(first.AlterItem);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIAltarPop.UIName), 2f), "hero view");
        EngineHost.Step();
        Click(UIAltarPop.GetSingleton().useBtn);
        Assert.Equal(101, ProxyManager.heroGameDataProxy.GetMainHero().templateid);

        // With no ad available, the free trial does nothing: no trial flag and no hero 103.
        Click(UIHeroAltar.GetSingleton().ShopItemFreeAd.ButonAdFreeCoin);
        RunUntil(() => false, 1f);
        Assert.False(Record.TrailHero);
        Assert.False(ProxyManager.heroGameDataProxy.Exist(103));

        StartToTown();
        Assert.Equal(101, ProxyManager.heroGameDataProxy.GetMainHero().templateid);
        Assert.Contains(Record.heroes, h => h.templateid == 102);
    }

    // The town's VIP button (Android) checks VIP with the server and lists both VIP kinds at the store's prices
    // (the store gives none, so the shipped USD price); buying goes to the store, which never answers: no VIP,
    // so no VIP daily reward either
    [Fact]
    public void VipScreenBuysNothingWithoutTheStore()
    {
        StartToOpenTown();
        Click(UITown.GetSingleton().ButtonVIP);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIAndroidVIPSubscription.UIName), 2f), "vip");
        UIAndroidVIPSubscription vip = UIAndroidVIPSubscription.GetSingleton();
        EngineHost.Step();
        Assert.Equal(ProxyManager.dataConfigDataProxy.GoldenVIPData.Count, vip.GoldenVipGrid.GetComponentsInChildren<VIPDetailtem>().Length);
        // The golden kind is selected first; switching to diamond shows the higher price.
        Assert.Equal("USD 4.99", vip.LabelVIPText.text);
        Click(vip.TOggleDiamond);
        Assert.False(vip.ToggleGolden.value);
        Assert.Equal("USD 9.99", vip.LabelVIPText.text);

        Click(vip.ButtonBuy);
        // Runs the full 2 s, giving the store time to answer before VIP is checked.
        RunUntil(() => false, 2f);
        Assert.Equal((int)VIP_TYPE.NO_VIP, ProxyManager.playerDataProxy.VIPType);
        Assert.False(ProxyManager.playerDataProxy.IsActivateVIP());
        ProxyManager.playerDataProxy.CheckVIPDailyReward();
        Assert.False(Record.VipDailyReward);
        Assert.False(UIPanelManager.Instance.IsUIOpened("UIVIPReward"));
    }

    // The town's roulette opens the free-coin wheel: 8 slots drawn from lottery.xml (one level 1, two level 2,
    // five level 3). Its play button spins only for a Diamond VIP or after a rewarded ad: with no ad it stays still.
    // A watched ad (played here by the test) spins the wheel over time; where it stops, that slot's reward is given.
    [Fact]
    public void RouletteSpinsOnlyAfterAnAdAndGivesTheSlotItStopsOn()
    {
        StartToOpenTown();
        Click(UITown.GetSingleton().Roulette.ButtonAd);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIFreeCoin.UIName), 2f), "roulette");
        UIFreeCoin wheel = UIFreeCoin.GetSingleton();
        // Two frames let the wheel fill its slots; no slot may keep ItemId -1.
        EngineHost.Step(2);
        Assert.DoesNotContain(wheel.RouletteLists, r => r.ItemId == -1);
        Assert.Equal(new[] { 1, 2, 2, 3, 3, 3, 3, 3 }, wheel.RouletteLists.ConvertAll(r => r.Level).OrderBy(l => l));

        Click(wheel.ButtonPlay);
        // With no ad and no VIP, the button neither spins the wheel nor pays out.
        RunUntil(() => false, 1f);
        Assert.False(wheel.RouletteRuning);
        Assert.Equal(0, Gold);

        // Counts for item ids 1 to 3 before the spin; a reward's id indexes this array as id - 1.
        int[] items = { ProxyManager.bagDataProxy.GetItemCount(1), ProxyManager.bagDataProxy.GetItemCount(2), ProxyManager.bagDataProxy.GetItemCount(3) };
        AdNetworksManager.GetSingleton().Show(AD_TYPE.Incentivized, WAY_OF_WATCH.RewardGold);
        // The test plays the ad's finish itself, as if an ad had been watched.
        FyberManager.GetSingleton().SendMessage("OnAdFinished", "FINISHED");
        Assert.True(wheel.RouletteRuning);
        Func<bool> rewarded = () => Gold != 0 || ProxyManager.heroGameDataProxy.Exist(103)
            || items[0] != ProxyManager.bagDataProxy.GetItemCount(1) || items[1] != ProxyManager.bagDataProxy.GetItemCount(2) || items[2] != ProxyManager.bagDataProxy.GetItemCount(3);
        // One second in, the wheel is still turning and nothing has been given yet.
        RunUntil(() => false, 1f);
        Assert.False(rewarded());
        Assert.True(RunUntil(rewarded, 15f), "reward");

        float z = wheel.SpriteRouleteePanel.transform.localEulerAngles.z;
        // The angle is brought into [0, 360) and each slot spans 45°. For example, z = -10 gives
        // 350, ceil(7.8) % 8 = 0, slot (0+7)%8 = 7; z = 100 gives ceil(2.2) = 3, slot 2.
        int sector = (int)Math.Ceiling((z % 360 + 360) % 360 / 45) % 8;
        RouletteItem slot = wheel.RouletteLists[(sector + 7) % 8];
        switch (slot.Type)
        {
            case REWARD_TYPE.GOLD:
                Assert.Equal(slot.RewardCount, Gold);
                break;
            case REWARD_TYPE.ITEM:
                Assert.Equal(items[slot.RewardId - 1] + slot.RewardCount, ProxyManager.bagDataProxy.GetItemCount(slot.RewardId));
                break;
            // Any reward that is neither gold nor an item is checked as a hero.
            default:
                Assert.True(ProxyManager.heroGameDataProxy.Exist(slot.RewardId));
                break;
        }
    }

    // The map's first stage holds the newcomer gift bag (open once the guide is done): its claim gives the bag's
    // gold and each item it lists, kept in the record; the bag is claimed once only, its button then refuses
    [Fact]
    public void NewcomerGiftBagIsClaimedOnceFromTheMap()
    {
        StartToOpenTown();
        GiftData bag = ProxyManager.dataConfigDataProxy.GetNewcommerGiftData();
        // Entries with both id and count 0 are empty and are left out.
        var listed = bag.items.Where(i => i.id != 0 || i.count != 0).ToList();
        // before[i] lines up with listed[i] by position.
        var before = listed.Select(i => ProxyManager.bagDataProxy.GetItemCount(i.id)).ToList();
        Tap(TownElementType.CommonMode);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened("UIMap"), 5f), "map");
        UIStage stage = Find<UIStage>(s => s.mStageID == 0);
        Assert.True(RunUntil(() => stage.ChapterGiftBagBtn.activeInHierarchy, 5f), "gift button");
        Assert.True(stage.ChapterGiftBagTip.activeSelf);

        Click(stage.ChapterGiftBagBtn);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UINewCommerGiftBag.UIName), 2f), "gift bag");
        EngineHost.Step();
        Click(UINewCommerGiftBag.GetSingleton().GetGiftBtn);
        Assert.Equal(bag.coinCount, Gold);
        for (int i = 0; i < listed.Count; i++)
            Assert.Equal(before[i] + listed[i].count, ProxyManager.bagDataProxy.GetItemCount(listed[i].id));
        Assert.False(stage.ChapterGiftBagTip.activeSelf);

        // A second claim must give nothing: the gold below is unchanged.
        Click(stage.ChapterGiftBagBtn);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UINewCommerGiftBag.UIName), 2f), "gift bag again");
        EngineHost.Step();
        Click(UINewCommerGiftBag.GetSingleton().GetGiftBtn);
        Assert.Equal(bag.coinCount, Gold);

        StartToTown();
        Assert.Equal(bag.coinCount, Gold);
        Assert.True(ProxyManager.playerDataProxy.IsGotNewcommerGiftBag());
    }

    // The event building lists the festival levels (stage type 6 marked as event) by id and title; playing one
    // goes through a rewarded ad: with no ad the level does not open
    [Fact]
    public void EventLevelsAreListedAndNeedAnAd()
    {
        StartToOpenTown();
        Tap(TownElementType.EventActivities);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIEvent.UIName), 2f), "events");
        EngineHost.Step(2);
        UIEventItem level = Assert.Single(UIEvent.GetSingleton().EventItemLists);
        Assert.Equal(99993, level.cottageId);
        Assert.Equal("99993", level.LabelChapterId.text);
        Assert.Equal(Utility.GetString(Utility.GetTextDefineID("Music_name_newyear")), level.LabelEventTitle.text);
        // Both sides being empty would also pass the equality above.
        Assert.NotEqual(string.Empty, level.LabelEventTitle.text);

        Click(level.Play);
        // Runs the full second; without an ad no plot pop-up opens and no ad is counted.
        RunUntil(() => false, 1f);
        Assert.Equal(99993, UIEvent.GetSingleton().CurrentEventCottageId);
        Assert.False(UIPanelManager.Instance.IsUIOpened("UIPlot_popup"));
        Assert.Equal(0, Record.WatchAdCount);
    }

    // Chapter 1's second stage of the map opens once level 1-1 is reached: its levels can be picked, and its gift
    // button opens the chapter gift bag, whose first part (the coins) 13 stars of the chapter open; claimed once
    [Fact]
    public void ChapterGiftBagIsClaimedFromTheMapAt13Stars()
    {
        StartToTown();
        Record.GuideFlowStep = GUIDE_STEP.STEP_5;
        // Levels 1001 to 1004 get 3 stars each and 1005 gets 1: 4×3 + 1 = 13 stars, enough for the
        // first part.
        for (int id = 1001; id <= 1005; id++)
        {
            ProxyManager.cottageGameDataProxy.UnlockCottage(DIFFICULTY_MODE.EASY, id);
            ProxyManager.cottageGameDataProxy.GetCottageData(DIFFICULTY_MODE.EASY, id).count = id <= 1004 ? 3 : 1;
        }
        Utility.SaveData();
        // Restarting from the save builds the map with these levels and stars.
        StartToTown();
        GiftData bag = ProxyManager.dataConfigDataProxy.GetChapterGiftDataById(1);
        Tap(TownElementType.CommonMode);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened("UIMap"), 5f), "map");
        UIStage stage = Find<UIStage>(s => s.mStageID == 1);
        Click(stage.map);
        Assert.True(RunUntil(() => stage.ChapterGiftBagBtn.activeInHierarchy, 5f), "chapter opened");
        Assert.True(stage.ChapterGiftBagTip.activeSelf);

        Click(stage.ChapterGiftBagBtn);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIChapterGiftBag.UIName), 2f), "gift bag");
        EngineHost.Step();
        Click(UIChapterGiftBag.GetSingleton().GetGiftBtn);
        // The first part of the chapter bag is its coins.
        Assert.Equal(bag.items[0].count, Gold);
        Assert.False(stage.ChapterGiftBagTip.activeSelf);
        Assert.True(GiftBagManager.Instance.IsChapterGiftBagGot(1, ChapterGiftBagLevel.Low));
        Assert.False(GiftBagManager.Instance.IsChapterGiftBagCanGet(1));

        Click(stage.mCottages[0]);
        Assert.True(UIPanelManager.Instance.IsUIOpened(UIBattleEnterPop.UIName));
        Assert.Equal(1004, ProxyManager.cottageGameDataProxy.CottageID);
    }
}
