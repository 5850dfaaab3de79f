using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class TextTests
{
    public TextTests()
    {
        string dir = Path.Combine(Path.GetTempPath(), "text-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        EngineHost.Reset();
    }

    // DriverManager's start: LanguageManager picks the device language and BaseDataManager.LoadText loads the
    // shipped TextIndex.xml; a screen label localized by id then shows its English row.
    [Fact]
    public void ScreenLabelShowsItsTextFromTheShippedTable()
    {
        GameObject driver = new GameObject("DriverManager");
        driver.AddComponent<LanguageManager>();
        driver.AddComponent<BaseDataManager>();
        BaseDataManager.GetSingleton().LoadText();

        GameObject button = new GameObject("BtnStart");
        UILabel label = button.AddComponent<UILabel>();
        button.AddComponent<UILanguageLocalize>().id = TEXT_DEFINES.ID.describe_17;
        EngineHost.Step();

        Assert.Equal("Tap to start", label.text);
        Assert.Equal(1, LanguageManager.GetSingleton().GetLanguageIndex());
        // data tables name their texts by id name or by number
        Assert.Equal("Song 1-1", Utility.GetString(Utility.GetTextDefineID("Music_name_1_1")));
        Assert.Equal("Tap to start", Utility.GetString(Utility.GetTextDefineID("115")));
    }

    // Trial hero, VIP and discount countdowns get milliseconds; the label builder is reused every frame.
    [Fact]
    public void CountdownsShowDaysHoursMinutesSeconds()
    {
        long day, hour, minute, second, millisecond;
        Utility.FormatTime(((26L * 60 + 3) * 60 + 4) * 1000 + 5, out day, out hour, out minute, out second, out millisecond);
        Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, new[] { day, hour, minute, second, millisecond });

        StringBuilder builder = new StringBuilder();
        Utility.FormatTimeBuilder(builder, day, hour, minute, second);
        Assert.Equal("1d 02:03:04", builder.ToString());
        Utility.FormatTimeBuilder(builder, hour, minute, second);
        Utility.FormatTimeBuilder(builder, hour, minute, second);
        Assert.Equal("02:03:04", builder.ToString());

        // energy and daily-reward timers get seconds
        int h, m, s;
        Utility.GetLocal24HR(3725, out h, out m, out s);
        Assert.Equal(new[] { 1, 2, 5 }, new[] { h, m, s });
    }
}
