using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game for a test: the start's scene over prefs in a folder of the test's own.
/// </summary>
public sealed class TestGame : IDisposable
{
    public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public GameSession Session { get; private set; }

    /// <summary>
    /// A player who has been through the tutorials (they would start over every test) and has taken
    /// today's daily gift (its screen would cover the game), unless newPlayer is set.
    /// </summary>
    public TestGame(bool debug = false, bool newPlayer = false)
    {
        if (!newPlayer)
        {
            UnityEngine.PlayerPrefs.Folder = SaveFolder;
            foreach (var key in new[] { TutorialKeys.FIRST_CAT, TutorialKeys.TAP, TutorialKeys.SWIPE, TutorialKeys.CHARACTER_UPGRADE, TutorialKeys.HOUSE })
                CustomPlayerPrefs.SetBool(GamePrefs.TUTORIAL_STEP_PASS_PREFIX + key, true);
            CustomPlayerPrefs.SetDate(GamePrefs.LAST_DAILY_GIFT_DATE_KEY, DateTime.Now);
            UnityEngine.PlayerPrefs.Save();
        }
        Session = new GameSession(SaveFolder, debug);
    }

    /// <summary>Quits as the start does (the prefs are saved) and starts again over the same prefs.</summary>
    public void Restart(bool debug = false)
    {
        UnityEngine.EngineLoop.Quit();
        Session = new GameSession(SaveFolder, debug);
    }

    /// <summary>Runs typed commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var command in commands)
            Session.Execute(command, output);
        return output.ToString();
    }

    public void Dispose()
    {
        UnityEngine.EngineLoop.Reset();
        // The ad plug-in's banner goes with the game (the next test's game starts without one).
        com.game.plugins.LLAppodealManager.LLAppodealHideBanner();
        if (Directory.Exists(SaveFolder))
            Directory.Delete(SaveFolder, true);
    }
}
