using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SocialTests : IDisposable
{
    static readonly string SourceAssets = EngineHost.AssetsPath;
    readonly string mServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");

    public SocialTests()
    {
        string dir = Path.Combine(Path.GetTempPath(), "social-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:1/");    // no server: its requests fail at once
        EngineHost.Reset();
        EngineHost.AssetsPath = PrepareAssets(Path.Combine(dir, "Assets"));
    }

    public void Dispose()
    {
        EngineHost.Reset();
        EngineHost.AssetsPath = SourceAssets;
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", mServerUrl);
    }

    // The shipped assets plus, where src does not ship them yet, the first scene's managers and the screens used here
    static string PrepareAssets(string dst)
    {
        foreach (string file in Directory.GetFiles(SourceAssets, "*", SearchOption.AllDirectories))
        {
            if (file.EndsWith(".cs")) continue;
            string target = Path.Combine(dst, Path.GetRelativePath(SourceAssets, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        foreach (string[] asset in Assets)
        {
            string target = Path.Combine(dst, asset[0]);
            if (File.Exists(target)) continue;
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllText(target, asset[1]);
        }
        return dst;
    }

    static readonly string[][] Assets =
    {
        new[] { "Scenes/SocialTestRoot.scene", @"UIRoot
  + UIRoot
  + UIPanelManager
DriverManager
  + GameAnalyticsManager
  + AnalyticsManager
  + PELTATIAAnalyticsManager
  + PaymentManager
  + AppsFlyberManager
  + TimeCountDown
  + DriverManager
    CountDown = @DriverManager
  + UIManager
  + LoadingManager
  + FMODAudioPlayer
  + DebugInfoWindow
" },
        new[] { "Resources/UI/UIShopItem.prefab", "UIShopItem\n  + UIShopItem\n" },
        new[] { "Resources/UI/UIWarningCoin.prefab", "UIWarningCoin\n  + UIWarningGold\n    mUIType = UI_POPUP\n" },
        new[] { "Resources/UI/UIItemConfirm.prefab", "UIItemConfirm\n  + UIConfirm\n    mUIType = UI_POPUP\n" },
        new[] { "Resources/UI/UIPopMessage.prefab", "UIPopMessage\n  + UIPopMessage\n    mUIType = UI_POPUP\n" },
        new[] { "Resources/UI/UIPopup_facebook.prefab", @"UIPopup_facebook
  + UIFacebook
    mUIType = UI_POPUP
UIPopup_facebook/Share
  + UIShare
    btn_GetReward = @UIPopup_facebook/Share/GetReward
UIPopup_facebook/Share/GetReward
  + BoxCollider
  + UISprite
  + UIButton
" },
    };

    static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds; t += EngineHost.FrameTime)
        {
            if (done()) return true;
            EngineHost.Step();
        }
        return done();
    }

    static void Click(Component c)
    {
        c.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        EngineHost.Step();
    }

    // What the first scene's DriverManager starts: tables, then a new player record (no gold)
    static void StartGame()
    {
        SceneManager.LoadScene("SocialTestRoot");
        EngineHost.Step();
        ProxyManager.dataConfigDataProxy = null;    // set at the end of the base data loading (static, left by an earlier test)
        DriverManager.GetSingleton().ResHotUpdateComplete();
        Assert.True(RunUntil(() => ProxyManager.dataConfigDataProxy != null, 10f), "base data");
        BaseDataManager.GetSingleton().LoadPlayerData();
        Assert.True(RunUntil(() => StateManager.GetSingleton() != null && ProxyManager.playerDataProxy != null
            && ProxyManager.playerDataProxy.mPlayer != null, 30f), "player data");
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
        StartGame();
        UNetPkg.ShopTemplate pack = ProxyManager.shopDataProxy.GetTemplateByProductIdentifier("com.runmusic.coin1000");
        UIShopItem item = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/UIShopItem"))).GetComponent<UIShopItem>();
        item.Init(pack, (ShopitemType)pack.Type);
        EngineHost.Step();
        Assert.Equal("USD " + (pack.CurrencyPrice / 100f), item.uiPrice.text);    // the store gave no local price
        int gold = Gold;

        Click(item.buttonBuy.transform);
        RunUntil(() => false, 2f);

        Assert.Equal(gold, Gold);
        Assert.Null(PaymentManager.GetSingleton().PaymentDataForBDC.OrderId);

        PaymentManager.GetSingleton().TranscationResultAndroid(pack.PropId + "|GPA.0001");
        Assert.Equal(gold + pack.Price, Gold);
        Assert.Equal("GPA.0001", PaymentManager.GetSingleton().PaymentDataForBDC.OrderId);
    }

    // Short of gold, the shop opens the warning whose ad button would give free coins: with no ad available it
    // says so and gives nothing, and an ad answer without a shown ad gives nothing either.
    // Coins come only when the ad plug-in reports a shown ad watched to the end (played here by the test).
    [Fact]
    public void RewardedAdButtonGivesNothingWhileNoAdIsAvailable()
    {
        StartGame();
        UNetPkg.ShopTemplate energy = ProxyManager.shopDataProxy.GetTemplateByItemid(2);
        Assert.Equal(0, Gold);

        Assert.False(ProxyManager.shopGameDataProxy.Buy(energy, 1, PAYMENT_TYPE.COIN));
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIWarningGold.UIName), 2f), "not enough gold");
        UIWarningGold warning = UIWarningGold.GetSingleton();
        EngineHost.Step();
        Assert.Equal(Utility.GetString(TEXT_DEFINES.ID.describe_02), warning.LabelText.text);

        Click(warning.ButtonAd);
        FyberManager.GetSingleton().SendMessage("OnAdFinished", "FINISHED");
        RunUntil(() => false, 2f);

        Assert.Equal(0, Gold);
        Assert.Equal(0, PlayerDataPrefs.GetSingleton().GetPlayerData().WatchAdCount);

        AdNetworksManager.GetSingleton().Show(AD_TYPE.Incentivized, WAY_OF_WATCH.FreeCoinWithNoMoney);
        FyberManager.GetSingleton().SendMessage("OnAdFinished", "FINISHED");
        string[] range = ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.AD_FREE_COIN_RANGE).Split(';');
        Assert.InRange(Gold, int.Parse(range[0]), int.Parse(range[1]) - 1);
        Assert.Equal(1, PlayerDataPrefs.GetSingleton().GetPlayerData().WatchAdCount);
    }

    // The Facebook popup's login ends not logged in: no token, no account, no friends, and sharing asks for the
    // login again, so the share reward stays locked
    [Fact]
    public void FacebookScreenStaysNotLoggedIn()
    {
        StartGame();
        bool logined = false;
        Action onLogined = () => logined = true;
        MessageDispatcher.AddObserver(onLogined, RSMessageType.FBLogined);
        Assert.True(UIPanelManager.Instance.OpenUI(UIFacebook.UIName));
        EngineHost.Step();

        Click(UIFacebook.GetSingleton().ButtonLogin);
        Click(UnityEngine.Object.FindObjectOfType<UIShare>().btn_fbShare);
        RunUntil(() => false, 1f);
        MessageDispatcher.RemoveObserver(onLogined, RSMessageType.FBLogined);

        Assert.False(logined);
        Assert.False(FaceBookManager.Instance.IsLoggedIn());
        Assert.Null(FaceBookManager.Instance.GetToken());
        Assert.Null(AccountManager.Instance.GetMyAccountInfo());
        Assert.Empty(FaceBookManager.Instance.friendIds);
        Assert.False(ProxyManager.playerDataProxy.IsFacebookShare());
        Assert.Equal(Color.gray, UnityEngine.Object.FindObjectOfType<UIShare>().btn_GetReward.GetComponent<UISprite>().color);
    }

    // The shop's switch reads the shipped shop rows by ShopitemType: an item row bought with gold goes to the bag
    [Fact]
    public void ShopItemBoughtWithGoldGoesToTheBag()
    {
        StartGame();
        UNetPkg.ShopTemplate energy = ProxyManager.shopDataProxy.GetTemplateByItemid(2);
        ProxyManager.playerDataProxy.GoldChange(-500);

        Assert.True(ProxyManager.shopGameDataProxy.Buy(energy, 1, PAYMENT_TYPE.COIN));

        Assert.Equal(ShopitemType.Item, (ShopitemType)energy.Type);
        Assert.Equal(500 - energy.Price, Gold);
        Assert.Equal(1, ProxyManager.bagDataProxy.GetItemCount(2));
    }
}
