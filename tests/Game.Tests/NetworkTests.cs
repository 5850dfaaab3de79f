using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using PBMessage;
using UnityEngine;
using Xunit;

// The game's http messages (HttpMsgPost on their own threads) against the stand-in game server on loopback
public class NetworkTests : GameHarness
{
    public NetworkTests()
    {
        // PlayerId is static and outlives a test, so it is cleared here; Boot's wait for a
        // non-empty id can then only be met by this test's server answer.
        DriverManager.PlayerId = string.Empty;
    }

    // Steps frames (the main thread) while the net threads wait for their answers
    static bool Until(Func<bool> done, int frames = 1000)
    {
        // Stops as soon as done holds. With the default 1000 frames and a 10 ms sleep each, the
        // wait is about 10 s plus step time.
        for (int i = 0; i < frames && !done(); i++)
        {
            EngineHost.Step();
            // The sleep gives the net threads time to get their answers between frames.
            Thread.Sleep(10);
        }
        // done is checked once more, so a result that arrives on the last frame still counts.
        return done();
    }

    // Asks again (e.g. after a post sent on another thread) until the game holds what is wanted
    static bool AskUntil(Action ask, Func<bool> done)
    {
        // At most 20 asks, each followed by up to 30 frames, so at most 600 frames in all.
        for (int i = 0; i < 20 && !done(); i++)
        {
            ask();
            // A single ask can be answered before the earlier post has reached the server, so the
            // ask is repeated.
            Until(done, 30);
        }
        return done();
    }

    // Boot: the save is loaded, the server is asked for this device's record and hands out the player id
    static void Boot()
    {
        EngineHost.LoadFirstScene();
        Assert.True(Until(() => DriverManager.PlayerId != string.Empty, 1000));
    }

    [Fact]
    public void BootGetsThePlayerIdFromTheServer()
    {
        Boot();
        Assert.Equal("1", DriverManager.PlayerId);
    }

    // A new device signs up with its record; the record uploaded on saving comes back to the same device once its
    // save file is gone, with the gold and the levels it had
    [Fact]
    public void UploadedRecordComesBackAfterTheSaveIsDeleted()
    {
        Boot();
        ProxyManager.playerDataProxy.GoldChange(-700);
        ProxyManager.cottageGameDataProxy.UnlockCottage(DIFFICULTY_MODE.EASY, 1002);
        Utility.SaveData();
        // Waits for the debug window's save line, so the upload has gone out before the save file
        // is removed.
        Assert.True(Until(() => DebugInfoWindow.GetInstance().DebugString == "存档:True"));

        // With the local save gone, the gold and levels can only come back from the uploaded
        // record.
        File.Delete(Path.Combine(Application.persistentDataPath, "RunMics"));
        EngineHost.Reset();
        // Cleared again so the second Boot waits for a fresh server answer rather than the id
        // still in memory.
        DriverManager.PlayerId = string.Empty;
        Boot();
        Assert.True(Until(() => ProxyManager.playerDataProxy.mPlayer.gold == 700));
        Assert.Equal("1", DriverManager.PlayerId);
        Assert.True(ProxyManager.cottageGameDataProxy.HasCottageUnlock(DIFFICULTY_MODE.EASY, 1002));
    }

    // Without a player id only the record and sign-up messages go out; sign-up hands out a new id
    [Fact]
    public void SignUpGivesAPlayerIdSoOtherMessagesGoOut()
    {
        Boot();
        ProxyManager.playerDataProxy.VIPType = 2;
        // With no player id the VIP check must not go out, so VIPType keeps the 2 set above.
        DriverManager.PlayerId = string.Empty;
        ProxyManager.playerDataProxy.RequestCheckVIPMsg();
        // Runs all 30 frames, leaving time for any answer that did go out.
        Until(() => false, 30);
        Assert.Equal(2, ProxyManager.playerDataProxy.VIPType);

        // A new device id makes sign-up create a second player, which the server numbers "2".
        DriverManager.MobileDeviceId = "another-device";
        HttpNetManager.Instance.GetHttpMessage<SignUp>(MsgType.SignUp).SendMessage(false);
        Assert.True(Until(() => DriverManager.PlayerId != string.Empty));
        Assert.Equal("2", DriverManager.PlayerId);
        ProxyManager.playerDataProxy.RequestCheckVIPMsg();
        Assert.True(Until(() => ProxyManager.playerDataProxy.VIPType == 0));
    }

    // The VIP licence comes from the server only: it answers "no VIP", and a trial activation is refused
    [Fact]
    public void VipCheckAnswersNoVipAndActivationFails()
    {
        Boot();
        PlayerDataProxy proxy = ProxyManager.playerDataProxy;
        // Set to 2 first, so a change to 0 can only come from the server's answer.
        proxy.VIPType = 2;
        proxy.RequestCheckVIPMsg();
        Assert.True(Until(() => proxy.VIPType == 0));
        Assert.False(proxy.IsActivateVIP());

        // Preset to true, so its flip to false shows the activation answer arrived.
        proxy.VipActiviteSuccess = true;
        proxy.TrailVIP();
        Assert.True(Until(() => !proxy.VipActiviteSuccess));
        Assert.Equal(0, proxy.VIPType);
    }

    // Stars posted by a logged-in player come back in the global star rank, and the rank screen is told on the main thread
    [Fact]
    public void PostedStarsComeBackInTheGlobalStarRank()
    {
        Boot();
        AccountManager.Instance.SetAccount("fb-ann", GameAccountType.Facebook, "Ann");
        bool told = false;
        // The delegate is kept in a variable so the same instance can be removed at the end.
        Action tell = () => told = true;
        MessageDispatcher.AddObserver(tell, RSMessageType.InitRankStarsItem);
        RankManager.Instance.PostStarScoreData("Ann", 12);

        // told is reset before each ask, so only a notice that follows that ask's answer counts.
        Assert.True(AskUntil(() => { told = false; RankManager.Instance.GetStarScoreDataFromServer(ERankRangeType.Global); },
            () => told && RankManager.Instance.GetStarScoreData(ERankRangeType.Global).Exists(s => s.name == "Ann" && s.score == 12)));
        Assert.Equal(1, RankManager.Instance.GlobalStarScoreRanking);
        MessageDispatcher.RemoveObserver(tell, RSMessageType.InitRankStarsItem);
    }

    // Mail sent to a player shows in the mail screen (opening it asks the server); answering a mail deletes it there
    [Fact]
    public void SentMailShowsInTheMailScreenAndAnsweredMailIsDeleted()
    {
        Boot();
        AccountManager.Instance.SetAccount("fb-ann", GameAccountType.Facebook, "Ann");
        MailManager.Instance.SendMail("fb-ann", new Dictionary<int, int> { { 3, 2 } });
        // One frame runs between close and open, and each open asks the server again.
        Action reopen = () =>
        {
            UIPanelManager.Instance.CloseUI(UIMail.UIName);
            EngineHost.Step();
            UIPanelManager.Instance.OpenUI(UIMail.UIName);
        };
        Assert.True(AskUntil(reopen, () => UnityEngine.Object.FindObjectsOfType<MailFriendItem>().Length == 1));
        MailFriendItem item = UnityEngine.Object.FindObjectOfType<MailFriendItem>();
        Assert.Equal("Ann", item.lbl_name.text);

        // The NGUI button is clicked through the OnClick message, as a tap would do.
        item.btn_mail.gameObject.SendMessage("OnClick");
        Assert.True(AskUntil(reopen, () => !MailManager.Instance.IsHaveMailUnread()));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<MailFriendItem>());
    }

    // The town's event building asks the server for the running event; with none the player is told it has ended
    [Fact]
    public void EventBuildingWithNoRunningEventSaysItHasEnded()
    {
        Boot();
        // The start object may be missing in the first frames, so it is tapped again every frame
        // until the town is up.
        Assert.True(Until(() =>
        {
            GameObject start = GameObject.Find("ObjStartGame");
            if (start != null) start.SendMessage("OnClick");
            return UITown.IsInitialized();
        }, 1000));
        PlayerDataPrefs.GetSingleton().GetPlayerData().TipsEventThanksgiving = true;
        GameObject.Find("EventLatestActivity").SendMessage("OnClick");

        // Compared with the localized text, so the check does not depend on the language.
        string ended = Utility.GetString(TEXT_DEFINES.ID.GUI_text_237);
        Assert.True(Until(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<UIPopMessage>(), p => p.desc.text == ended)));
        Assert.False(UIUnlimitedPop.IsInitialized());
    }
}
