using System;
using UnityEngine;
using Xunit;

// The town's shop, ads and Facebook as the player reaches them from the first scene, against the stand-in server:
// the store, the ad plug-in and Facebook never answer, so nothing is paid, rewarded or logged in
public class SocialTests : GameHarness
{
    // The title's coin button opens the shop; its item tab lists the shop's item rows; an item's buy button opens
    // the item popup, whose buy button buys one
    static void BuyEnergyInShop()
    {
        // DontRequireReceiver keeps a button with no OnClick receiver from logging an error; the
        // wait below checks that the shop opened.
        UITitle.GetSingleton().ButtonShopCoin.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIShop.UIName), 5f), "shop");
        Click(UIShop.GetSingleton().mToggleItems[1]);
        UIShopItem item = null;
        // The rows exist only after the tab switch, so this polls until the row for item 2
        // appears; the assignment inside the lambda keeps that row for the click.
        Assert.True(RunUntil(() => (item = Array.Find(UnityEngine.Object.FindObjectsOfType<UIShopItem>(),
            i => i.mtype == ShopitemType.Item && i.ItemId == 2)) != null, 5f), "item tab");
        Click(item.buttonBuy.transform);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIItemInfo.UIName), 2f), "item popup");
        // This spends gold: callers check either the gold warning (too little gold) or the bag.
        Click(UIItemInfo.GetSingleton().buy);
    }

    static int Gold
    {
        get { return ProxyManager.playerDataProxy.mPlayer.gold; }
    }

    // Buying a coin pack in the shop goes to the Android store, which never answers: no coins, no order.
    // Only the store's answer (played here by the test) pays the pack.
    [Fact]
    public void CoinPackStaysUnpaidWithoutTheStoreAnswer()
    {
        StartToTown();
        // The pack is found by its store product id; its Itemsid matches the coin row's ItemType.
        UNetPkg.ShopTemplate pack = ProxyManager.shopDataProxy.GetTemplateByProductIdentifier("com.runmusic.coin1000");
        UITitle.GetSingleton().ButtonShopCoin.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        UIShopItem item = null;
        Assert.True(RunUntil(() => (item = Array.Find(UnityEngine.Object.FindObjectsOfType<UIShopItem>(),
            i => i.mtype == ShopitemType.Coin && i.ItemType == pack.Itemsid)) != null, 5f), "coin tab");
        // CurrencyPrice is in hundredths: a price of 199 shows as "USD 1.99".
        Assert.Equal("USD " + (pack.CurrencyPrice / 100f), item.uiPrice.text);    // the store gave no local price
        int gold = Gold;

        Click(item.buttonBuy.transform);
        // The condition is never true, so this runs the full 2 s and gives the store time to
        // answer.
        RunUntil(() => false, 2f);

        Assert.Equal(gold, Gold);
        Assert.Null(PaymentManager.GetSingleton().PaymentDataForBDC.OrderId);

        // The store's answer is "<PropId>|<order id>"; the part after the bar becomes the order
        // id.
        PaymentManager.GetSingleton().TranscationResultAndroid(pack.PropId + "|GPA.0001");
        Assert.Equal(gold + pack.Price, Gold);
        Assert.Equal(Gold.ToString(), UITitle.GetSingleton().gold.text);
        Assert.Equal("GPA.0001", PaymentManager.GetSingleton().PaymentDataForBDC.OrderId);
    }

    // Short of gold, the shop opens the warning whose ad button would give free coins: with no ad available it
    // says so and gives nothing, and an ad answer without a shown ad gives nothing either.
    // Coins come only when the ad plug-in reports a shown ad watched to the end (played here by the test).
    [Fact]
    public void RewardedAdButtonGivesNothingWhileNoAdIsAvailable()
    {
        StartToTown();
        // A new record starts at 0 gold, so any buy with gold opens the warning.
        Assert.Equal(0, Gold);

        BuyEnergyInShop();
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIWarningGold.UIName), 2f), "not enough gold");
        UIWarningGold warning = UIWarningGold.GetSingleton();
        // One frame lets the warning fill its label before it is read.
        EngineHost.Step();
        Assert.Equal(Utility.GetString(TEXT_DEFINES.ID.describe_02), warning.LabelText.text);

        Click(warning.ButtonAd);
        FyberManager.GetSingleton().SendMessage("OnAdFinished", "FINISHED");
        RunUntil(() => false, 2f);

        Assert.Equal(0, Gold);
        // WatchAdCount counts only the watches that paid.
        Assert.Equal(0, PlayerDataPrefs.GetSingleton().GetPlayerData().WatchAdCount);

        // After Show for FreeCoinWithNoMoney, the same finished answer pays.
        AdNetworksManager.GetSingleton().Show(AD_TYPE.Incentivized, WAY_OF_WATCH.FreeCoinWithNoMoney);
        FyberManager.GetSingleton().SendMessage("OnAdFinished", "FINISHED");
        // The setting reads "min;max" with max excluded: "50;100" allows 50 to 99, hence the - 1.
        string[] range = ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.AD_FREE_COIN_RANGE).Split(';');
        Assert.InRange(Gold, int.Parse(range[0]), int.Parse(range[1]) - 1);
        Assert.Equal(1, PlayerDataPrefs.GetSingleton().GetPlayerData().WatchAdCount);
    }

    // The town's Facebook popup (open once the first guide is done): its login ends not logged in: no token, no
    // account, no friends, and sharing asks for the login again, so the share reward stays locked
    [Fact]
    public void FacebookScreenStaysNotLoggedIn()
    {
        StartToTown();
        // Only the saved record carries over, so the step is saved and the town is started again
        // with the guide over.
        PlayerDataPrefs.GetSingleton().GetPlayerData().GuideFlowStep = GUIDE_STEP.STEP_5;
        Utility.SaveData();
        StartToTown();
        bool logined = false;
        Action onLogined = () => logined = true;
        MessageDispatcher.AddObserver(onLogined, RSMessageType.FBLogined);
        Click(UITown.GetSingleton().btn_facebook);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIFacebook.UIName), 2f), "facebook popup");

        Click(UIFacebook.GetSingleton().ButtonLogin);
        Click(UnityEngine.Object.FindObjectOfType<UIShare>().btn_fbShare);
        RunUntil(() => false, 1f);
        // Removed before the asserts, so the observer is gone even when one of them fails.
        MessageDispatcher.RemoveObserver(onLogined, RSMessageType.FBLogined);

        Assert.False(logined);
        Assert.False(FaceBookManager.Instance.IsLoggedIn());
        Assert.Null(FaceBookManager.Instance.GetToken());
        Assert.Null(AccountManager.Instance.GetMyAccountInfo());
        Assert.Empty(FaceBookManager.Instance.friendIds);
        Assert.False(ProxyManager.playerDataProxy.IsFacebookShare());
        // Gray marks the share reward button as locked.
        Assert.Equal(Color.gray, UnityEngine.Object.FindObjectOfType<UIShare>().btn_GetReward.GetComponent<UISprite>().color);
    }

    // The shop's switch reads the shipped shop rows by ShopitemType: an item row bought with gold goes to the bag
    [Fact]
    public void ShopItemBoughtWithGoldGoesToTheBag()
    {
        StartToTown();
        UNetPkg.ShopTemplate energy = ProxyManager.shopDataProxy.GetTemplateByItemid(2);
        // GoldChange takes the amount spent: -500 on a record of 0 leaves 500 gold.
        ProxyManager.playerDataProxy.GoldChange(-500);

        BuyEnergyInShop();

        Assert.Equal(ShopitemType.Item, (ShopitemType)energy.Type);
        Assert.Equal(500 - energy.Price, Gold);
        Assert.Equal(1, ProxyManager.bagDataProxy.GetItemCount(2));
        Assert.False(UIPanelManager.Instance.IsUIOpened(UIWarningGold.UIName));
    }
}
