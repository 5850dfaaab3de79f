using System;
using System.IO;
using UnityEngine;
using Xunit;

public class NguiTests
{
    public NguiTests()
    {
        // Each test gets its own persistent data folder under a fresh GUID, so saves never carry
        // over between tests.
        string dir = Path.Combine(Path.GetTempPath(), "ngui-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        // Reset follows the variable so that the engine picks up the new folder.
        EngineHost.Reset();
    }

    // A pop-up opened while the game is paused (timeScale 0) still plays its NGUI open tween on real time;
    // UIPanelBase reacts to the tween's end (Opened), and closing plays it back and hides the panel.
    [Fact]
    public void PanelOpenAndCloseTweensFinishOnRealTimeWhilePaused()
    {
        GameObject go = new GameObject(UICottagePop.UIName);
        // The object is created inactive, so the tween only starts when Open activates the panel.
        go.SetActive(false);
        TweenScale tween = go.AddComponent<TweenScale>();
        tween.from = Vector3.zero;
        tween.duration = 0.5f;
        UICottagePop pop = go.AddComponent<UICottagePop>();
        pop.OpenAnims.Add(tween);
        pop.UseReverseOpenAnimAsCloseAnims = true;
        // At timeScale 0 a scaled-time tween would never advance, so finishing proves it runs on
        // real time.
        Time.timeScale = 0f;

        pop.Open();
        // 0.3 s into the 0.5 s tween it is still playing; at 0.6 s it has ended at scale one.
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(UIPanelState.PlayingOpenAnim, pop.State);
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(UIPanelState.Opened, pop.State);
        Assert.Equal(Vector3.one, go.transform.localScale);

        pop.Close();
        // The reverse also takes 0.5 s, and 0.6 s leaves one frame's margin; the scale ends back
        // at from, zero.
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(UIPanelState.Closed, pop.State);
        Assert.False(go.activeSelf);
        Assert.Equal(Vector3.zero, go.transform.localScale);
    }
}
