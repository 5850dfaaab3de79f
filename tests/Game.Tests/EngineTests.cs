using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class EngineTests
{
    public EngineTests()
    {
        // Each test gets its own persistent-data folder, so PlayerPrefs and saves never carry
        // over. The variable is set before Reset so the reset engine reads the new folder.
        string dir = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        EngineHost.Reset();
    }

    // DriverManager's daily-reward countdown: once started it reports the time left every second of frames
    // and keeps its start time in PlayerPrefs.
    [Fact]
    public void TimeCountDownReportsTheTimeLeftEverySecond()
    {
        TimeCountDown countDown = new GameObject("DriverManager").AddComponent<TimeCountDown>();
        countDown.Init(300, 1, "DAILY_REWARD_CONSUME", "DAILY_REWARD_STOP_UPDATE");
        List<long> shown = new List<long>();
        int finished = 0;
        countDown.SetDelegate(v => finished++, t => shown.Add(t));
        countDown.StartCountDown();

        // 0.9 s of frames stays under the one-second tick, so nothing is reported yet.
        EngineHost.RunSeconds(0.9f);
        Assert.Empty(shown);
        // The extra 0.2 s crosses the first second, giving exactly one report. It reads 298 to 300
        // of the 300 s, allowing for whole-second rounding of the start time.
        EngineHost.RunSeconds(0.2f);
        Assert.Single(shown);
        Assert.InRange(shown[0], 298, 300);
        // The start time is saved as it happens, so a restart can pick up the same countdown.
        Assert.Equal(countDown.ConsumeTime.ToString(), PlayerPrefs.GetString("DAILY_REWARD_CONSUME", ""));
        Assert.Equal(0, PlayerPrefs.GetInt("DAILY_REWARD_STOP_UPDATE", 1));

        // a second of frames that misses the last second still ends the countdown
        countDown.ConsumeTime = Utility.GetCurrentLocalSecTime() - 302;
        // With the start 302 s back, the elapsed time passes the 300 s total at the next tick,
        // which ends the countdown exactly once.
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(1, finished);
    }

    // The guide's scroll arrow shows once: its line and arrow appear after half a second of game time
    // (WaitForSeconds stops while the game is paused), it hides itself after its duration, and next time stays hidden.
    [Fact]
    public void ScrollArrowShowsOnceAfterHalfASecondOfGameTime()
    {
        GameObject go = new GameObject("ScrollArrow");
        go.SetActive(false);
        ScrollArrow arrow = go.AddComponent<ScrollArrow>();
        arrow.Key = "GUIDE_SCROLL_ARROW";
        arrow.Duration = 2f;
        arrow.ObjLine = new GameObject("Line");
        arrow.ObjArrow = new GameObject("Arrow");

        // With timeScale 0, WaitForSeconds does not advance, so a full real second of frames must
        // leave the line hidden.
        Time.timeScale = 0f;
        go.SetActive(true);
        EngineHost.RunSeconds(1f);
        Assert.False(arrow.ObjLine.activeSelf);
        Time.timeScale = 1f;
        // 0.6 s of game time passes the half-second wait.
        EngineHost.RunSeconds(0.6f);
        Assert.True(arrow.ObjLine.activeSelf && arrow.ObjArrow.activeSelf);
        // 2.1 s passes the 2 s Duration, so the arrow deactivates its own object.
        EngineHost.RunSeconds(2.1f);
        Assert.False(go.activeSelf);

        // Its key is already recorded, so reactivating it hides it again within the same call.
        go.SetActive(true);
        Assert.False(go.activeSelf);
    }

    // Panels and singletons test "destroyed" with == null: a destroyed object stays usable until the frame ends,
    // then its OnDestroy has run and it compares equal to null.
    [Fact]
    public void DestroyedObjectIsNullOnlyAfterTheFrameAndItsOnDestroy()
    {
        TimeCountDown countDown = new GameObject("DriverManager").AddComponent<TimeCountDown>();
        countDown.SetDelegate(v => { }, t => { });

        UnityEngine.Object.Destroy(countDown.gameObject);
        // Destroy is deferred, so until the frame ends the component still compares non-null and
        // keeps its delegates.
        Assert.True(countDown != null);
        Assert.NotNull(countDown.UpdateUI);
        // The step ends the frame: OnDestroy has run and cleared UpdateUI.
        EngineHost.Step();
        Assert.True(countDown == null);
        Assert.False(countDown.gameObject);
        Assert.Null(countDown.UpdateUI);
    }

    // The hot update at start reads the list shipped in StreamingAssets through WWW from the plain path the game
    // builds on Android, and downloads only the CDN's files that list lacks.
    [Fact]
    public void HotUpdateDownloadsOnlyFilesTheShippedListLacks()
    {
        string root = Path.Combine(Path.GetTempPath(), "engine-assets-" + Guid.NewGuid().ToString("N"));
        string shipped = Path.Combine(root, "StreamingAssets", "Android", "AssetBundles"), cdn = Path.Combine(root, "cdn");
        Directory.CreateDirectory(shipped);
        Directory.CreateDirectory(Path.Combine(cdn, "xml"));
        File.WriteAllText(Path.Combine(shipped, "AssetBundleVersion.txt"), "xml/a.xml+1@");
        File.WriteAllText(Path.Combine(cdn, "AssetBundleVersion.txt"), "xml/a.xml+1@xml/b.xml+2@");
        File.WriteAllText(Path.Combine(cdn, "xml", "a.xml"), "a");
        File.WriteAllText(Path.Combine(cdn, "xml", "b.xml"), "b");
        // Binding port 0 lets the OS pick a free loopback port. The probe is stopped so the server
        // can take it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer server = GameServer.Start(port, cdn);
        // Both values are restored in finally, so later tests see the engine and URL they expect.
        string assets = EngineHost.AssetsPath, url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        try
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
            EngineHost.AssetsPath = root;
            bool done = false;
            // Relaunches on a new object each time. done is reset so the second launch cannot pass
            // on the first one's result.
            ResHotUpdateManager Launch()
            {
                done = false;
                ResHotUpdateManager launched = new GameObject("DriverManager").AddComponent<ResHotUpdateManager>();
                launched.Init(() => { }, () => done = true, () => { }, (p, t) => { });
                launched.StartCoroutine(launched.Launch());
                // Up to 300 frames with a 1 ms sleep, because the downloads finish on other
                // threads.
                for (int i = 0; i < 300 && !done; i++) { EngineHost.Step(); Thread.Sleep(1); }
                return launched;
            }
            ResHotUpdateManager update = Launch();

            Assert.True(done);
            // a.xml has the same "+1" version in both lists, so only b.xml is fetched.
            Assert.Equal(1, update.DownloadFileCount);
            Assert.Equal("b", File.ReadAllText(ResHotUpdateManager.SD_ROOT + "xml/b.xml"));
            Assert.False(File.Exists(ResHotUpdateManager.SD_ROOT + "xml/a.xml"));

            // without the CDN's list (offline) the update still ends, with nothing to download
            File.Delete(Path.Combine(cdn, "AssetBundleVersion.txt"));
            update = Launch();
            Assert.True(done);
            Assert.Equal(0, update.DownloadFileCount);
        }
        finally
        {
            EngineHost.AssetsPath = assets;
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
            server.Stop();
        }
    }
}
