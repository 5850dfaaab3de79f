using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using PBMessage;
using UnityEngine;
using Xunit;

// Mail, friends, ranks and Facebook as the player reaches them from the town, against the stand-in server.
// Facebook never logs in here: where a job needs the player's account, the test plays what a login gives
// (AccountManager.SetAccount, as FaceBookManager.OnLogin does); friends play from their own phones straight to the server.
public class FriendsTests : GameHarness
{
    const string ANN = "fb-ann", BOB = "fb-bob", BOB_PHONE = "bob-phone";

    // The town past the first guide (its social buttons open after it), the player logged in as Ann when asked
    static void StartToTownPastGuide(bool account)
    {
        StartToTown();
        PlayerDataPrefs.GetSingleton().GetPlayerData().GuideFlowStep = GUIDE_STEP.STEP_5;
        Utility.SaveData();
        StartToTown();
        if (account)
        {
            // what a Facebook login would do (FaceBookManager.OnLogin): the account, bound on the server
            AccountManager.Instance.SetAccount(ANN, GameAccountType.Facebook, "Ann");
            HttpNetManager.Instance.GetHttpMessage<BindingFacebookMsg>(MsgType.RQST_BINDING_FACEBOOK).SendMessage(false, "1", ANN, "Ann");
            Assert.True(RunUntil(() => FaceBookManager.Instance.BindingFacebookSuccess, 30f), "bound");
        }
    }

    // A request from another player's phone, straight to the stand-in server
    T FromPhone<T>(MsgType type, string playerId, object request) where T : class
    {
        using (HttpClient http = new HttpClient())
        {
            HttpRequestMessage post = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:" + server.Port + "/");
            post.Headers.Add("opcode", ((int)type).ToString());
            post.Headers.Add("playerId", playerId);
            post.Content = new ByteArrayContent(PBMessageUtility.Instance().Serialize(request));
            return PBMessageUtility.Instance().DeSerialize<T>(http.Send(post).Content.ReadAsByteArrayAsync().Result);
        }
    }

    // The items an opened screen lists once the server's answers are in (mail and friend items are made on the net thread)
    static T[] Listed<T>(int count, Func<T, bool> ready = null) where T : Component
    {
        RunUntil(() => false, 0.5f);
        Assert.True(RunUntil(() => Shown<T>().Length == count && Shown<T>().All(ready ?? (i => true)), 30f), typeof(T).Name + " listed");
        return Shown<T>();
    }

    // Bob's phone, bound to his Facebook account on the server
    void BobBindsHisPhone()
    {
        Assert.True(FromPhone<RE20004>(MsgType.RQST_BINDING_FACEBOOK, BOB_PHONE, new RT20003 { accountType = 1, account = BOB, name = "Bob" }).iSuccess);
    }

    static AccountInfo Account(string account)
    {
        return new AccountInfo { account = account, accountType = (int)GameAccountType.Facebook };
    }

    List<Mail> MailOf(string playerId)
    {
        return FromPhone<RE20016>(MsgType.MailGet, playerId, new RT20015()).mail;
    }

    static T[] Shown<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>();
    }

    // Bob sends Ann power and asks her for power; her mail screen lists both from the server. Taking the gift adds
    // an energy; answering the request sends Bob power; each answered mail is deleted on the server.
    [Fact]
    public void FriendMailIsListedAndAnswered()
    {
        StartToTownPastGuide(true);
        BobBindsHisPhone();
        Assert.True(FromPhone<RE23006>(MsgType.RQST_FRIEND_HELP, BOB_PHONE, new RT23005 { accountInfo = Account(BOB), friend = Account(ANN) }).iSuccess);
        Assert.True(FromPhone<RE23004>(MsgType.RQST_FRIEND_ASKFORHELP, BOB_PHONE, new RT23003 { accountInfo = Account(BOB), friend = Account(ANN) }).iSuccess);
        ProxyManager.playerDataProxy.PowerChange(2);
        int power = ProxyManager.playerDataProxy.mPlayer.power;

        Click(UITown.GetSingleton().btn_mail);
        MailFriendItem[] mail = Listed<MailFriendItem>(2, m => m.mailData != null && m.lbl_btnMail.text != "");
        MailFriendItem gift = mail.Single(m => m.mailData.bType == 2);
        MailFriendItem request = mail.Single(m => m.mailData.bType == 1);
        Assert.Equal("Bob", gift.lbl_name.text);

        Click(gift.btn_mail);
        Assert.Equal(power + 1, ProxyManager.playerDataProxy.mPlayer.power);
        Click(request.btn_mail);
        Assert.True(RunUntil(() => MailOf(BOB_PHONE).Count == 1, 30f), "power sent to Bob");
        Mail sent = MailOf(BOB_PHONE)[0];
        Assert.Equal(2, sent.bType);
        Assert.Equal(ANN, sent.fromAccount.account);
        Assert.True(RunUntil(() => MailOf(DriverManager.PlayerId).Count == 0, 30f), "answered mail deleted");
        Assert.Empty(Shown<MailFriendItem>());
    }

    // Ann's friend screen lists Bob from the server; asking him for power and helping him reach the server as his
    // mail, and the server keeps both done: the reopened screen shows them done
    [Fact]
    public void FriendScreenAsksAndHelpsAFriend()
    {
        StartToTownPastGuide(true);
        BobBindsHisPhone();

        Click(UITown.GetSingleton().btn_friend);
        FriendItem bob = Listed<FriendItem>(1, f => f.friendItemData != null)[0];
        Assert.Equal("Bob", bob.name.text);
        Click(bob.btn_request);
        Click(bob.btn_help);
        Assert.True(RunUntil(() => MailOf(BOB_PHONE).Count == 2, 30f), "Bob's mail");
        Assert.All(MailOf(BOB_PHONE), m => Assert.Equal(ANN, m.fromAccount.account));
        Assert.Equal(new[] { 1, 2 }, MailOf(BOB_PHONE).Select(m => m.bType).OrderBy(b => b));

        Click(UIFriend.GetSingleton().btn_close);
        Click(UITown.GetSingleton().btn_friend);
        FriendItem again = Listed<FriendItem>(1, f => f.friendItemData != null)[0];
        Assert.NotSame(bob, again);
        Assert.Equal(Color.black, again.spr_btnRequest.color);
        Assert.Equal(Color.black, again.spr_btnHelp.color);
    }

    // Ann buys hero 102 in the shop; the game posts her heroes, and her stars at the end of a level. Bob's scores come
    // from his phone. The town's rank screen shows the three global lists the server returns, best first, cups on top.
    [Fact]
    public void RankScreenShowsTheServersLists()
    {
        StartToTownPastGuide(true);
        BobBindsHisPhone();
        FromPhone<RE22004>(MsgType.RankPostStars, BOB_PHONE, new RT22003 { accountInfo = Account(BOB), star = new StarScore { name = "Bob", score = 7 } });
        HeroScore bobHeroes = new HeroScore { name = "Bob" };
        bobHeroes.heroId.Add(101);
        FromPhone<RE22006>(MsgType.RankPostHeroes, BOB_PHONE, new RT22005 { accountInfo = Account(BOB), heroScore = bobHeroes });
        FromPhone<RE22002>(MsgType.RankPostEndlessLevelScore, BOB_PHONE, new RT22001 { accountInfo = Account(BOB), endless = new EndlessScore { name = "Bob", heroId = 102, score = 90 } });

        ProxyManager.playerDataProxy.GoldChange(-3000);
        UITitle.GetSingleton().ButtonShopCoin.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIShop.UIName), 5f), "shop");
        Click(UIShop.GetSingleton().mToggleItems[0]);
        UIShopItem hero = null;
        Assert.True(RunUntil(() => (hero = Shown<UIShopItem>().FirstOrDefault(i => i.mtype == ShopitemType.Hero && i.ItemId == 102)) != null, 5f), "hero tab");
        Click(hero.buttonBuy);
        Click(UIShopItemDetail.GetSingleton().btnBuy);
        Click(UISecondConfirm.GetSingleton().btnConfirm);
        Assert.True(ProxyManager.heroGameDataProxy.Exist(102));
        ProxyManager.taskGameDataProxy.CheckBattleTask();
        RunUntil(() => false, 0.5f);
        UIPanelManager.Instance.CloseUI(UIShop.UIName);

        Click(UITown.GetSingleton().btn_rank);    // a logged-in player's ranks open on his friends: the switch shows everyone
        Assert.Equal("1 Ann 0", Listed<UIRankStarsItem>(1).Select(i => i.lbl_ranking.text + " " + i.lbl_name.text + " " + i.lbl_score.text).Single());
        Click(UIRank.GetSingleton().btn_switch);
        UIRankStarsItem[] stars = Listed<UIRankStarsItem>(2);
        Assert.Equal(new[] { "1 Bob 7", "2 Ann 0" }, stars.Select(i => i.lbl_ranking.text + " " + i.lbl_name.text + " " + i.lbl_score.text).OrderBy(t => t));
        UIRankStarsItem first = stars.Single(i => i.lbl_ranking.text == "1");
        Assert.True(first.cupObj.activeSelf);
        Assert.Equal("ranking_list_trophy01", first.cupObj.GetComponent<UISprite>().spriteName);
        Click(UIRank.GetSingleton().btn_close);    // reopened, every list shows everyone
        Click(UITown.GetSingleton().btn_rank);
        UIRankHeroesItem[] heroes = Listed<UIRankHeroesItem>(2);
        Assert.Equal(new[] { "1 Ann", "2 Bob" }, heroes.Select(i => i.lbl_ranking.text + " " + i.lbl_name.text).OrderBy(t => t));
        UIRankHighestScoreItem endless = Listed<UIRankHighestScoreItem>(1)[0];
        Assert.Equal("Bob 90 name_hero_102", endless.lbl_name.text + " " + endless.lbl_score.text + " " + endless.spr_heroIcon.spriteName);
    }

    // Once in the town past the first guide, the game reports the player's energy, gold and heroes to the server every 300 s
    [Fact]
    public void UserDataReachesTheServerEvery300Seconds()
    {
        StartToTownPastGuide(false);
        ProxyManager.playerDataProxy.GoldChange(-250);
        ProxyManager.playerDataProxy.PowerChange(1);
        Assert.True(DriverManager.LoginState);

        EngineHost.RunSeconds(300);
        Assert.True(RunUntil(() => server.UserDataOf(DriverManager.PlayerId) != null && server.UserDataOf(DriverManager.PlayerId).coin == 250, 30f), "report");
        RT50001 report = server.UserDataOf(DriverManager.PlayerId);
        Assert.Equal(ProxyManager.playerDataProxy.mPlayer.power, report.phy);
        Assert.Equal("{2-101:1;}", report.objString);
    }

    // Not logged in, the Facebook popup's like and invite buttons only ask for the login, which fails; their gift bags
    // open with the claim button off, and claiming gives nothing
    [Fact]
    public void FacebookGiftBagsStayLockedWhileNotLoggedIn()
    {
        StartToTownPastGuide(false);
        Click(UITown.GetSingleton().btn_facebook);
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened(UIFacebook.UIName), 2f), "facebook popup");
        Click(Shown<UILike>()[0].btn_like);
        Click(Shown<UIInvite>()[0].btn_invite);
        Assert.False(FaceBookManager.Instance.IsLoggedIn());

        foreach (UIFacebookItemBase item in new UIFacebookItemBase[] { Shown<UILikeItem>()[0], Shown<UIInviteItem>()[0] })
        {
            Assert.Equal(Color.black, item.btn_GetReward.GetComponent<UISprite>().color);
            Click(item.btn_GetReward);
            Assert.True(UIPanelManager.Instance.IsUIOpened(UIGiftBagPanel.UIName));
            UIGiftBagPanel bag = UIGiftBagPanel.GetSingleton();
            Assert.False(bag.GetGiftBtn.GetComponent<BoxCollider>().enabled);
            Click(bag.GetGiftBtn);
            Click(bag.btn_close);
        }
        Assert.Equal(0, ProxyManager.playerDataProxy.mPlayer.gold);
        Assert.Equal(0, ProxyManager.bagDataProxy.GetItemCount(2));
        Assert.False(ProxyManager.playerDataProxy.IsFacebookGiftBagGot(300001));
        Assert.False(ProxyManager.playerDataProxy.IsFacebookGiftBagGot(200001));
    }

    // Not logged in (no account), the rank screen offers the Facebook login, which fails; it shows everyone's lists
    // without the player's place; switched to friends, no friends' list is asked for (the old list stays); the friend
    // screen lists no one
    [Fact]
    public void RanksAndFriendsWithoutLogin()
    {
        StartToTownPastGuide(false);
        BobBindsHisPhone();
        FromPhone<RE22004>(MsgType.RankPostStars, BOB_PHONE, new RT22003 { accountInfo = Account(BOB), star = new StarScore { name = "Bob", score = 7 } });

        Click(UITown.GetSingleton().btn_rank);
        UIRank rank = UIRank.GetSingleton();
        Assert.Equal("Bob", Listed<UIRankStarsItem>(1)[0].lbl_name.text);
        Click(rank.ButtonFacebook);
        Assert.True(rank.ButtonFacebook.gameObject.activeSelf);
        Assert.Equal("", rank.uiRankStars.userRanking.text);
        Click(rank.btn_switch);
        Assert.Equal("ranking_list_switch01", rank.btn_switch.normalSprite);
        Assert.Equal("Bob", Listed<UIRankStarsItem>(1)[0].lbl_name.text);
        Assert.Null(RankManager.Instance.GetStarScoreData(ERankRangeType.Friends));
        Click(rank.btn_close);

        Click(UITown.GetSingleton().btn_friend);
        Assert.Empty(Listed<FriendItem>(0));
    }

    // The bind-Facebook guide, as a won level's settlement opens it on every fifth win (DataConfig's
    // ShowBindFBGuideFrequence): binding asks for the login, which fails, so no account and none of the bind coins it
    // names; closing it keeps it from coming back
    [Fact]
    public void BindFacebookGuideGivesNoCoinsWithoutLogin()
    {
        StartToTownPastGuide(false);
        DriverManager.RateUsCancel = DriverManager.BindFbCancel = false;
        ProxyManager.playerDataProxy.PlayerSuccessCountForRateUs = 5;
        UISettlement settlement = new GameObject("UISettlement").AddComponent<UISettlement>();
        settlement.SettlementType = SETTLEMENT_TYPE.SUCCEED;
        Assert.True(settlement.PopupBindFb());
        EngineHost.Step();
        UIBindFbGuide guide = UIBindFbGuide.GetSingleton();
        Assert.Equal(ProxyManager.dataConfigDataProxy.BindFBAwardCionCount.ToString(), guide.lbl_coinCount.text);

        Click(guide.btn_bindFb);
        Assert.False(UIPanelManager.Instance.IsUIOpened(UIBindFbGuide.UIName));
        Assert.Null(AccountManager.Instance.GetMyAccountInfo());
        Assert.Equal(0, ProxyManager.playerDataProxy.mPlayer.gold);

        DriverManager.BindFbCancel = false;    // static, left by an earlier run
        UIPanelManager.Instance.OpenUI(UIBindFbGuide.UIName);
        Click(guide.btn_Close);
        Assert.True(DriverManager.BindFbCancel);
        DriverManager.BindFbCancel = false;
    }
}
