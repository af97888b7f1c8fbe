// Stand-in for the Unity engine's runtime services: Time (advanced by EngineLoop), Debug (prints),
// Application, Screen and Input (fed by the start's typed commands).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // deltaTime has no cap here, while Unity limits it by Time.maximumDeltaTime, so one
            // long step of 2 seconds at timeScale 1 moves time by the full 2 seconds.
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            // realtimeSinceStartup counts only the steps EngineLoop passes in, not wall-clock time
            // as in Unity, so it stands still between frames and stays equal to unscaledTime,
            // since both start at zero and add the same dt.
            realtimeSinceStartup += dt;
        }

        internal static void ResetClock()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    /// <summary>Prints to the standard error stream, so what `show` prints stays apart.</summary>
    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            Console.Error.WriteLine("[" + type.ToString().ToLowerInvariant() + "] " + (message?.ToString() ?? "Null"));
        }

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored here, while Unity uses it to highlight that object in the
        /// editor when the message is selected.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = 18
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.game.tap";
        public static string productName { get; set; } = "Game";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Every address the game asked the device to open, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            // Unlike Unity, nothing is opened: the address is only recorded and echoed to standard
            // output, apart from the log messages on standard error.
            OpenedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit() => EngineLoop.Quit();

        /// <summary>Raised when the application gains (true) or loses (false) the focus: here when the player loop pauses it.</summary>
        public static event Action<bool> focusChanged;

        internal static void RaiseFocusChanged(bool focus) => focusChanged?.Invoke(focus);

        /// <summary>This device has no advertising identifier: the callback says so.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            callback?.Invoke("", false, "no advertising identifier on this device");
            return false;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323,
        Mouse1 = 324
    }

    /// <summary>The touch screen, fed by the start's typed commands through the stand-in members below.</summary>
    public static class Input
    {
        static Touch[] current = new Touch[0];
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Touch[] touches => current.ToArray();
        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>Stand-in: the fingers on the screen for the next frame only (set them again for each frame they stay).</summary>
        public static void SetTouches(params Touch[] touchesThisFrame)
        {
            current = touchesThisFrame ?? new Touch[0];
        }

        /// <summary>Stand-in: a key pressed for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            down.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            current = new Touch[0];
        }
    }
}
