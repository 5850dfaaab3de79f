using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The start as the player runs it: the first scene boots (logo, resource check against the stand-in CDN, data
// tables, the record), the start button leads to the town
public class StartTests : IDisposable
{
    readonly GameServer server;
    readonly string mServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");

    public StartTests()
    {
        string dir = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = GameServer.Start(port);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
    }

    public void Dispose()
    {
        EngineHost.Reset();
        server.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", mServerUrl);
    }

    // Frames of game time; the http answers come on other threads
    static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += EngineHost.FrameTime)
        {
            EngineHost.Step();
            Thread.Sleep(1);
        }
        return done();
    }

    // Starts the player's first scene, waits for the start button's "ready" text and taps it
    static void StartToTown()
    {
        EngineHost.Reset();
        DriverManager.UpdateResourcesComplete = false;    // static, left by an earlier run
        EngineHost.LoadFirstScene();
        string ready = Utility.GetString(TEXT_DEFINES.ID.describe_17);
        GameStart start = null;
        Assert.True(RunUntil(() => (start = UnityEngine.Object.FindObjectOfType<GameStart>()) != null && start.btnStart.btnText.text == ready
            && !start.MusicPanel.activeInHierarchy, 40f), "start button ready");
        GameObject.Find("ObjStartGame").SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.True(RunUntil(() => UITown.IsInitialized() && UITitle.IsInitialized(), 20f), "town");
        EngineHost.Step(2);
    }

    [Fact]
    public void StartButtonReachesTownWithTheRecordsGold()
    {
        StartToTown();

        Assert.True(UIPanelManager.Instance.IsUIOpened("UITown"));
        Assert.True(UIPanelManager.Instance.IsUIOpened("UITitle"));
        Assert.Equal(GAMESTATE.GAME_STATE_TOWN, StateManager.GetSingleton().CurrentState.State);
        Assert.Equal(PlayerDataPrefs.GetSingleton().GetPlayerData().MainPlayer.gold.ToString(), UITitle.GetSingleton().gold.text);
        // the energy bar: one heart of UI/UITitle's Power sprite is 40 wide
        Assert.Equal(ProxyManager.playerDataProxy.mPlayer.power * 40, UITitle.GetSingleton().mPower.width);
    }

    // The gold won in the first run is saved; the next start loads that record
    [Fact]
    public void SecondStartFindsTheSavedRecord()
    {
        StartToTown();
        ProxyManager.playerDataProxy.AddGoldReard(250);
        int gold = ProxyManager.playerDataProxy.mPlayer.gold;

        StartToTown();

        Assert.Equal(gold, ProxyManager.playerDataProxy.mPlayer.gold);
        Assert.Equal(gold.ToString(), UITitle.GetSingleton().gold.text);
    }
}
