/*
 * Tests the service layer under a fresh Game: analytics lines printed to the console, the audio
 * mute toggle and its stored flag, and the Util calls delayed by scaled time, real time and
 * frames. Capture swaps Console.Out for the length of one action, so each assertion sees only that
 * action's output, and it restores the writer even when the action throws.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using BrataRen.Framework.Services;
using UnityEngine;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void UIEventReachesAnalyticsWithMillisecondTimestampAndGameIndex()
    {
        using var game = new Game();
        // Seeds the game index that analytics appends to the event.
        GameServices.DB.SetInt("game_index", 7, false);
        long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        string sent = Capture(() => AnalyticsUtils.SendUIEvent("pause", "InGameMenu"));

        Match match = Regex.Match(sent, @"\[Analytics\] ui type=pause screen=InGameMenu ms_timestamp=(\d+) game_index=7");
        Assert.True(match.Success, sent);
        // The timestamp lies between the two clock readings taken in milliseconds, which rules out
        // seconds.
        Assert.InRange(long.Parse(match.Groups[1].Value), before, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
    }

    [Fact]
    public void EndEventDurationIgnoresTheCulture()
    {
        using var game = new Game();
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German formatting would write 1,5, so the duration must be formatted without the current
        // culture to pass.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Contains("duration=1.5", Capture(() => AnalyticsUtils.SendEndEvent("leave", 1.5f)));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Theory]
    [InlineData("Step3", "3")]
    [InlineData("IntroStep2", "Intro2")]
    [InlineData("first", "-1")]
    public void TutorialEventStepNumberComesFromTheStepId(string stepId, string step)
    {
        using var game = new Game();
        Assert.Contains($"name=hello step={step} type=intro", Capture(() => AnalyticsUtils.SendTutorialEvent("hello", stepId, "intro")));
    }

    [Fact]
    public void MuteTogglePersistsAndMutedEffectPlaysNothing()
    {
        using var game = new Game();
        Assert.Contains("play uitap", Capture(() => GameServices.Audio.PlayEffect("uitap")));

        GameServices.Audio.ToggleAudio();

        Assert.Equal("", Capture(() => GameServices.Audio.PlayEffect("uitap")));
        // A new DBService loaded from the data folder sees the flag, so the toggle was stored and
        // not only held in memory.
        var db = new DBService();
        db.Awake();
        Assert.True(db.GetBool("muted", false));
    }

    [Fact]
    public void TimeDelayedWaitsForScaledTimeAndRealTimeDelayedDoesNot()
    {
        using var game = new Game();
        bool scaled = false, real = false;
        // With time stopped, only the real-time call fires in the first second; the scaled one
        // fires once the scale is back at 1.
        Time.timeScale = 0;
        Util.CallTimeDelayed(0.5f, () => scaled = true);
        Util.CallRealTimeDelayed(0.5f, () => real = true);

        game.Run("wait 1");
        Assert.False(scaled);
        Assert.True(real);

        Time.timeScale = 1;
        game.Run("wait 1");
        Assert.True(scaled);
    }

    [Fact]
    public void FrameDelayedCountsFrames()
    {
        using var game = new Game();
        int calls = 0;
        Util.CallFrameDelayed(2, () => calls++);
        // A zero-frame delay runs at once, before the call returns; the two-frame one fires only
        // on the second 0.02 s wait.
        Util.CallFrameDelayed(0, () => calls += 10);
        Assert.Equal(10, calls);
        game.Run("wait 0.02");
        Assert.Equal(10, calls);
        game.Run("wait 0.02");
        Assert.Equal(11, calls);
    }

    static string Capture(Action action)
    {
        // Collects what the action prints, apart from the Game's own output writer.
        var output = new System.IO.StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
