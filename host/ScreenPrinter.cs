using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// What `show` prints: each visible text (in quotes), sprite (in angle brackets) and button (marked
/// [button], with the name `click` takes) on the active objects, indented under the objects that hold them;
/// then what the engine's immediate GUI drew (debug panels), its buttons in brackets.
/// </summary>
public static class ScreenPrinter
{
    public static void Print(TextWriter output)
    {
        foreach (var root in EngineLoop.Roots())
            foreach (var line in Lines(root.transform, 0))
                output.WriteLine(line);
        foreach (var control in GUI.Drawn)
            output.WriteLine("gui " + control);
    }

    static List<string> Lines(Transform t, int depth)
    {
        var lines = new List<string>();
        if (!t.gameObject.activeInHierarchy)
            return lines;
        var own = Describe(t.gameObject);
        var children = new List<string>();
        foreach (Transform child in t)
            children.AddRange(Lines(child, depth + 1));
        if (own.Length > 0 || children.Count > 0)
            lines.Add(new string(' ', depth * 2) + t.name + own);
        lines.AddRange(children);
        return lines;
    }

    static string Describe(GameObject go)
    {
        var text = "";
        var label = go.GetComponent<tk2dTextMesh>();
        if (label != null && label.IsVisible && label.text.Length > 0)
            text += " \"" + label.text.Replace("\n", "\\n") + "\"";
        var sprite = go.GetComponent<tk2dBaseSprite>();
        if (sprite != null && sprite.IsVisible && sprite.CurrentSprite != null)
            text += " <" + sprite.CurrentSprite.name + ">";
        var button = go.GetComponent<tk2dUIItem>();
        if (button != null && button.isActiveAndEnabled)
            text += " [button]";
        return text;
    }
}
