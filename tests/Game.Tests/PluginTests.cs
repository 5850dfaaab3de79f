using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PluginTests
{
    public PluginTests()
    {
        // A fresh GUID folder per test keeps this test's saved state apart from the other tests.
        string dir = Path.Combine(Path.GetTempPath(), "plugin-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        EngineHost.Reset();
    }

    // Battles read their beats from the music's FMOD timeline: it runs with the frames and stands still while paused,
    // and the endless music's "Segment <bpm>" markers reach the game's marker delegate through FMODAudioPlayer's callback.
    [Fact]
    public void MusicTimelineRunsWithFramesPausesAndDeliversSegmentMarkers()
    {
        GameObject go = new GameObject("GameStart");
        go.AddComponent<LanguageManager>();
        go.AddComponent<DebugInfoWindow>();
        FMODAudioPlayer player = go.AddComponent<FMODAudioPlayer>();
        player.AudioFlag = true;
        List<string> markers = new List<string>();
        player.RegisterMarkerDelegate((name, position) => markers.Add(name + "@" + position));

        player.PlayBackgroundMusic("event:/Music/Endless");
        EngineHost.RunSeconds(21f);
        int ms;
        player.GetTimeLine(out ms);
        // After 21 s of frames the timeline should read about 21000 ms; ±100 ms allows for frame
        // steps.
        Assert.InRange(ms, 20900, 21100);
        // Each marker is recorded as name@position in ms: two segment markers fall within the
        // first 21 s.
        Assert.Equal(new[] { "Segment 120@4000", "Segment 120@20000" }, markers);

        player.PauseBackgroundMusic();
        EngineHost.RunSeconds(2f);
        int paused;
        player.GetTimeLine(out paused);
        // While paused, the timeline must not move at all, so the reading matches the one taken
        // before pausing.
        Assert.Equal(ms, paused);

        player.ResumeBackgroundMusic();
        EngineHost.RunSeconds(1f);
        player.GetTimeLine(out ms);
        // One second after resuming, the timeline is about 1000 ms further on, within ±100 ms.
        Assert.InRange(ms, paused + 900, paused + 1100);
    }
}
