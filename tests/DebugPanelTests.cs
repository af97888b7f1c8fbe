/*
 * Drives the debug overlay in a TestGame built with debug on. Each button press goes through
 * GUI.Press followed by one Session.Step, and the assertions read back the text of every entry in
 * GUI.Drawn. The ads test subscribes handlers to the static non-skippable video show and finish
 * events and also changes the static VideoReady flag. Its finally block removes those handlers and
 * sets the flag back to true, because these statics outlive the game that the using statement
 * disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using AdNetwork = com.game.plugins.LLAppodealManager;

public class DebugPanelTests
{
    /// <summary>
    /// Assertions compare exact strings, so the trailing spaces and odd spellings in labels must
    /// match as the panel draws them.
    /// </summary>
    static List<string> Drawn() => GUI.Drawn.Select(c => c.text).ToList();

    static void Press(TestGame game, string label)
    {
        GUI.Press(label);
        // One step after the press gives the panel a frame to run the pressed button's handler
        // before the caller asserts.
        game.Session.Step();
    }

    [Fact]
    public void TheAdsPanelShowsAVideoWatchedToTheEndAndReportsWhenNoneIsReady()
    {
        using var game = new TestGame(debug: true);
        var shown = new List<bool>();
        var finished = new List<bool>();
        Action<bool> onShow = shown.Add, onFinish = finished.Add;
        LLAppodealManager.OnAppodealNonSkippableVideoShow += onShow;
        LLAppodealManager.OnAppodealNonSkippbaleVideoFinish += onFinish;
        try
        {
            Press(game, "SetUserConsent = true ");
            Press(game, "Initialize ");
            game.Session.Step();
            Assert.Contains("KEY = local-ad-key", Drawn());
            Assert.Contains("Video Avalaible == TRUE", Drawn());

            Press(game, "Show Video");
            Assert.Equal(new[] { true }, shown);
            Assert.Empty(finished);
            // The finish event lags the show event: there is none right after Show Video, and it
            // arrives once 0.1 s has passed.
            game.Session.Wait(0.1f);
            Assert.Equal(new[] { true }, finished);

            // With no video ready, Show Video still raises the show event, this time with false,
            // and no second finish event follows.
            AdNetwork.VideoReady = false;
            game.Session.Step();
            Assert.Contains("Video Avalaible == FALSE", Drawn());
            Press(game, "Show Video");
            game.Session.Wait(0.1f);
            Assert.Equal(new[] { true, false }, shown);
            Assert.Single(finished);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            // Restored in finally so later tests start with a video available even when an
            // assertion above fails.
            AdNetwork.VideoReady = true;
            LLAppodealManager.OnAppodealNonSkippableVideoShow -= onShow;
            LLAppodealManager.OnAppodealNonSkippbaleVideoFinish -= onFinish;
        }
    }

    [Fact]
    public void TheDebugOverlayShowsFpsMemoryAndVersionAndItsButtonHidesThem()
    {
        using var game = new TestGame(debug: true);
        game.Session.Step();
        Assert.Contains("30 FPS", Drawn());
        // Used memory must be a nonzero number of MB, while free memory reads 0 MB.
        Assert.Contains(Drawn(), t => t.EndsWith(" MB USED / 0 MB FREE") && !t.StartsWith("0 "));
        Assert.Contains(Application.version + "(0)", Drawn());

        Press(game, "ON/OFF");
        game.Session.Step();
        // ON/OFF hides the stats lines, but the toggle button itself is still drawn.
        Assert.DoesNotContain("30 FPS", Drawn());
        Assert.Contains("ON/OFF", Drawn());
        Assert.Empty(EngineLoop.Exceptions);
    }
}
