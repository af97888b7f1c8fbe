using System;

/// <summary>
/// The start: builds the game's scene and plays the engine's part, reading typed commands.
/// Options: --save DIR (where the prefs are kept; also GAME_SAVE_DIR), --debug (the debug panels).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string saveFolder = null;
        bool debug = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length)
                saveFolder = args[++i];
            else if (args[i] == "--debug")
                debug = true;
            else
            {
                Console.Error.WriteLine("usage: Start [--save DIR] [--debug]");
                return 2;
            }
        }
        var session = new GameSession(saveFolder, debug);
        session.Run(Console.In, Console.Out);
        return 0;
    }
}
