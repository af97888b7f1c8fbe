// Stand-in for the Unity engine's immediate GUI (GUI.Label, GUI.Button, GUIStyle, GUI.skin): nothing is
// drawn; each frame's OnGUI controls are recorded in Drawn (what the start's `show` prints), and Press
// queues a press of a button by its label for the next OnGUI (what the start's `click` uses).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle button = new GUIStyle { alignment = TextAnchor.MiddleCenter };
    }

    /// <summary>A control drawn during the frame's OnGUI (stand-in only).</summary>
    public struct DrawnControl
    {
        public Rect position;
        public string text;
        public bool isButton;

        public override string ToString() => isButton ? "[" + text + "]" : text;
    }

    public static class GUI
    {
        static readonly List<string> queuedPresses = new List<string>();
        static readonly List<string> framePresses = new List<string>();

        public static GUISkin skin { get; set; } = new GUISkin();

        /// <summary>The controls drawn by the last frame's OnGUI, in drawing order (stand-in only).</summary>
        public static readonly List<DrawnControl> Drawn = new List<DrawnControl>();

        /// <summary>Presses the button with this label during the next frame's OnGUI (stand-in only).</summary>
        public static void Press(string label) => queuedPresses.Add(label);

        public static void Label(Rect position, string text) => Label(position, text, skin.label);

        public static void Label(Rect position, string text, GUIStyle style) =>
            Drawn.Add(new DrawnControl { position = position, text = text });

        public static bool Button(Rect position, string text)
        {
            Drawn.Add(new DrawnControl { position = position, text = text, isButton = true });
            return framePresses.Remove(text);
        }

        /// <summary>Called by the player loop before the frame's OnGUI: a new list, and the queued presses become due.</summary>
        internal static void BeginFrame()
        {
            Drawn.Clear();
            framePresses.Clear();
            framePresses.AddRange(queuedPresses);
            queuedPresses.Clear();
        }

        internal static void Clear()
        {
            BeginFrame();
            framePresses.Clear();
        }
    }
}
