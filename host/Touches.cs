using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The typed commands that stand in for fingers on the screen: each becomes touches over frames.
/// </summary>
public static class Touches
{
    const int SwipeFrames = 6;

    public static void Tap(GameSession session, Vector2 point)
    {
        Frame(session, point, Vector2.zero, TouchPhase.Began);
        Frame(session, point, Vector2.zero, TouchPhase.Ended);
    }

    public static void Swipe(GameSession session, Vector2 from, Vector2 to)
    {
        Frame(session, from, Vector2.zero, TouchPhase.Began);
        var previous = from;
        for (int i = 1; i <= SwipeFrames; i++)
        {
            var point = Vector2.Lerp(from, to, (float)i / SwipeFrames);
            Frame(session, point, point - previous, TouchPhase.Moved);
            previous = point;
        }
        Frame(session, to, Vector2.zero, TouchPhase.Ended);
    }

    public static void Hold(GameSession session, Vector2 point, float seconds)
    {
        Frame(session, point, Vector2.zero, TouchPhase.Began);
        for (float t = 0; t < seconds - 1e-4f; t += GameSession.FrameTime)
            Frame(session, point, Vector2.zero, TouchPhase.Stationary);
        Frame(session, point, Vector2.zero, TouchPhase.Ended);
    }

    /// <summary>
    /// Presses and releases, through the UI manager, the button on the object with that name or path
    /// (kept down for the seconds given); or presses the immediate-GUI button (debug panels) with that label.
    /// </summary>
    public static void Click(GameSession session, string name, TextWriter output, float seconds = 0)
    {
        var target = Find(name);
        var item = target != null ? target.GetComponent<tk2dUIItem>() : null;
        var guiButton = GUI.Drawn.FindIndex(c => c.isButton && c.text.Trim() == name);
        if (target == null && guiButton >= 0)
        {
            GUI.Press(GUI.Drawn[guiButton].text);
            session.Step();
            return;
        }
        if (item == null)
        {
            output.WriteLine(target == null ? "error: no active object '" + name + "'" : "error: '" + name + "' is not a button");
            return;
        }
        var manager = tk2dUIManager.Instance;
        var touch = new tk2dUITouch(TouchPhase.Began, ClickFinger, ScreenPointOf(item), 0f);
        if (!manager.PressItem(item, touch))
        {
            output.WriteLine("'" + name + "' takes no press now");
            return;
        }
        session.Step();
        session.Wait(seconds);
        manager.ReleaseItem(item);
        session.Step();
    }

    const int ClickFinger = 9;

    static Vector2 ScreenPointOf(Component item)
    {
        var camera = tk2dUIManager.Instance.UICamera;
        return camera != null ? (Vector2)camera.WorldToScreenPoint(item.transform.position) : (Vector2)item.transform.position;
    }

    /// <summary>An active object by path from a root ("GUI/Settings/close") or by name anywhere.</summary>
    public static GameObject Find(string name) => GameObject.Find(name);

    static void Frame(GameSession session, Vector2 point, Vector2 delta, TouchPhase phase)
    {
        Input.SetTouches(new Touch { fingerId = 0, position = point, deltaPosition = delta, phase = phase, tapCount = 1 });
        session.Step();
    }
}
