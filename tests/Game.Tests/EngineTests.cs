using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class EngineTests
{
    public EngineTests()
    {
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
        countDown.SetDelegate(v => { }, t => shown.Add(t));
        countDown.StartCountDown();

        EngineHost.RunSeconds(0.9f);
        Assert.Empty(shown);
        EngineHost.RunSeconds(0.2f);
        Assert.Single(shown);
        Assert.InRange(shown[0], 298, 300);
        Assert.Equal(countDown.ConsumeTime.ToString(), PlayerPrefs.GetString("DAILY_REWARD_CONSUME", ""));
        Assert.Equal(0, PlayerPrefs.GetInt("DAILY_REWARD_STOP_UPDATE", 1));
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

        Time.timeScale = 0f;
        go.SetActive(true);
        EngineHost.RunSeconds(1f);
        Assert.False(arrow.ObjLine.activeSelf);
        Time.timeScale = 1f;
        EngineHost.RunSeconds(0.6f);
        Assert.True(arrow.ObjLine.activeSelf && arrow.ObjArrow.activeSelf);
        EngineHost.RunSeconds(2.1f);
        Assert.False(go.activeSelf);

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
        Assert.True(countDown != null);
        Assert.NotNull(countDown.UpdateUI);
        EngineHost.Step();
        Assert.True(countDown == null);
        Assert.False(countDown.gameObject);
        Assert.Null(countDown.UpdateUI);
    }
}
