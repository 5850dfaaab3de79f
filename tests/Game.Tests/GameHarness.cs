using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// What the tests share: a temp save folder, the stand-in server on a free loopback port, frames of game time,
// clicks as the player sends them, and the start from the player's first scene to the town
public abstract class GameHarness : IDisposable
{
    protected readonly GameServer server;
    /// <summary>
    /// Captured at construction so Dispose can restore whatever the run started with.
    /// </summary>
    readonly string mServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");

    protected GameHarness()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        // The OS picks a free loopback port, and the probe is released for the server.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = GameServer.Start(port);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
        // Reset and Clear run after the environment is set, so the fresh engine and dispatcher see
        // this test's folder and server.
        EngineHost.Reset();
        MessageDispatcher.Clear();
    }

    public virtual void Dispose()
    {
        // Cleared again so messages and objects from this test never reach the next.
        EngineHost.Reset();
        MessageDispatcher.Clear();
        server.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", mServerUrl);
    }

    // Frames of game time until done; the http answers come on other threads
    protected static bool RunUntil(Func<bool> done, float seconds)
    {
        // Time is counted in game frames rather than wall time. The 1 ms sleep lets the http
        // threads deliver their answers.
        for (float t = 0; t < seconds && !done(); t += EngineHost.FrameTime)
        {
            EngineHost.Step();
            Thread.Sleep(1);
        }
        // Checked once more so a condition met on the last frame still counts.
        return done();
    }

    // An NGUI click on an object, as the player sends it
    protected static void Click(GameObject go)
    {
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // One frame after the click lets its handlers open panels and change state before the test
        // looks.
        EngineHost.Step();
    }

    protected static void Click(Component c)
    {
        Click(c.gameObject);
    }

    protected static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, name);
        Click(go);
    }

    // The player's taps: a monster in its perfect window gets its button (ATTACK or DEFEND, by its beat type)
    protected static void TapOnTheBeats()
    {
        BattleController control = BattleController.GetSingleton();
        foreach (Soldier monster in UnityEngine.Object.FindObjectsOfType<Soldier>())
            if (monster.isActiveAndEnabled && monster.mState.State == EnumActorState.Attack && monster.GetCheckBeatPoint() == PopType.Perfect
                && (monster.BeatType == BeatType.Attack || monster.BeatType == BeatType.Defence))
                Click(monster.BeatType == BeatType.Attack ? control.btnAttack : control.btnDefence);
    }

    // Frames of the battle with the player tapping on the beats, until done
    protected static bool Fight(Func<bool> done, float seconds)
    {
        return RunUntil(() => { TapOnTheBeats(); return done(); }, seconds);
    }

    // Starts the game as the player does, until the tables are loaded and the player record is made or read
    protected static void StartGame()
    {
        // Cleared so the wait below only passes once this start has loaded the tables again.
        ProxyManager.cottageGameDataProxy = null;
        EngineHost.LoadFirstScene();
        Assert.True(RunUntil(() => DriverManager.UpdateResourcesComplete && ProxyManager.cottageGameDataProxy != null, 60f), "data loaded");
    }

    // The player's first scene, its start button once ready, the town
    protected static void StartToTown()
    {
        // Every start is a fresh engine on the saved record in the temp folder, as a relaunch of
        // the game would be.
        EngineHost.Reset();
        MessageDispatcher.Clear();
        DriverManager.UpdateResourcesComplete = false;    // static, left by an earlier run
        EngineHost.LoadFirstScene();
        string ready = Utility.GetString(TEXT_DEFINES.ID.describe_17);
        GameStart start = null;
        // The start button is ready once its text is the ready string and the music panel has
        // closed.
        Assert.True(RunUntil(() => (start = UnityEngine.Object.FindObjectOfType<GameStart>()) != null && start.btnStart.btnText.text == ready
            && !start.MusicPanel.activeInHierarchy, 40f), "start button ready");
        Click("ObjStartGame");
        Assert.True(RunUntil(() => UITown.IsInitialized() && UITitle.IsInitialized(), 20f), "town");
        // Two more frames let the town's panels finish their first layout.
        EngineHost.Step(2);
    }

    // From the town, a level is entered the way its popup does it (CottageID, then the battle state), and runs
    // until its start animation hands over to the stage's state
    protected static void EnterLevel(int cottageId, bool start = true)
    {
        if (start) StartToTown();
        // Unlocked first, so the level can be entered without playing the ones before it.
        ProxyManager.cottageGameDataProxy.UnlockCottage(BattleManager.DifficultyMode, cottageId);    // a level the player has reached
        ProxyManager.cottageGameDataProxy.CottageID = cottageId;
        StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_BATTLE);
        Assert.True(RunUntil(() => BeatManager.IsInitialized() && BeatManager.GetSingleton().mActiveBeatShow, 30f), "battle running");
    }
}
