using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// One run of the game: the scene, the frame loop at a fixed step and the typed commands that stand
/// in for the touch screen and the device (the game sent to the background and back).
/// </summary>
public class GameSession
{
    public const float FrameTime = 1f / 30f;

    public GameSession(string saveFolder = null, bool debug = false)
    {
        EngineLoop.Reset();
        if (saveFolder != null)
            PlayerPrefs.Folder = saveFolder;
        else
            PlayerPrefs.Folder = PlayerPrefs.Folder;
        GameScene.Build(debug);
        Step();
    }

    public void Step() => EngineLoop.Step(FrameTime);

    public void Wait(float seconds)
    {
        for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
            Step();
    }

    /// <summary>Reads commands until quit or the end of the input, then quits the game (which saves).</summary>
    public void Run(TextReader input, TextWriter output)
    {
        string line;
        while (!EngineLoop.IsQuitRequested && (line = input.ReadLine()) != null)
            Execute(line, output);
        if (!EngineLoop.IsQuitRequested)
            EngineLoop.Quit();
    }

    /// <summary>Runs one typed command; an unknown or malformed one prints a one-line error and is skipped.</summary>
    public void Execute(string line, TextWriter output)
    {
        var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        try
        {
            switch (words[0])
            {
                case "tap":
                    Touches.Tap(this, Point(Args(words, 2), 1));
                    break;
                case "swipe":
                    Touches.Swipe(this, Point(Args(words, 4), 1), Point(words, 3));
                    break;
                case "hold":
                    if (words.Length == 4 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                        Touches.Hold(this, Point(words, 1), Number(words, 3));
                    else if (words.Length >= 3)
                        Touches.Click(this, string.Join(" ", words.Skip(1).SkipLast(1)), output, Number(words, words.Length - 1));
                    else
                        throw new FormatException("'hold' takes X Y SECONDS or NAME SECONDS");
                    break;
                case "click":
                    if (words.Length < 2)
                        throw new FormatException("'click' takes a name");
                    Touches.Click(this, string.Join(" ", words.Skip(1)), output);
                    break;
                case "wait":
                    Wait(Number(Args(words, 1), 1));
                    break;
                case "show":
                    Args(words, 0);
                    ScreenPrinter.Print(output);
                    break;
                case "pause":
                case "resume":
                    Args(words, 0);
                    EngineLoop.SetApplicationPause(words[0] == "pause");
                    break;
                case "quit":
                    Args(words, 0);
                    EngineLoop.Quit();
                    break;
                default:
                    output.WriteLine("error: unknown command '" + words[0] + "'");
                    break;
            }
        }
        catch (FormatException e)
        {
            output.WriteLine("error: " + e.Message);
        }
    }

    static string[] Args(string[] words, int count)
    {
        if (words.Length != count + 1)
            throw new FormatException("'" + words[0] + "' takes " + count + " argument" + (count == 1 ? "" : "s"));
        return words;
    }

    static float Number(string[] words, int index)
    {
        if (index >= words.Length || !float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out var value) || value < 0)
            throw new FormatException("'" + words[0] + "' needs a number at place " + index);
        return value;
    }

    static Vector2 Point(string[] words, int index) => new Vector2(Number(words, index), Number(words, index + 1));
}
