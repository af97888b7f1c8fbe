using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// What `show` prints: each visible text (in quotes), sprite (in angle brackets) with a bar's fill
/// (a percentage), Spine animation playing (in braces) and button (marked
/// [button], with the name `click` takes) on the active objects, indented under the objects that hold them.
/// Each shown screen and then each shown popup (the front one last) come under a header of their own
/// ("[screen Game]", "[popup Message]") after the rest; last, what the engine's immediate GUI drew
/// (debug panels), its buttons in brackets.
/// </summary>
public static class ScreenPrinter
{
    public static void Print(TextWriter output)
    {
        var headed = new List<(string header, Transform root)>();
        var screenManager = SingletonMonoBehaviour<GUIScreenManager>.InstanceIfExist;
        if (screenManager != null)
            foreach (var screen in screenManager.GetComponentsInChildren<GUIScreen>())
                if (screen.IsShown)
                    headed.Add(("[screen " + screen.Type + "]", screen.transform));
        var popupManager = SingletonMonoBehaviour<GUIPopupManager>.InstanceIfExist;
        if (popupManager != null)
            foreach (var popup in popupManager.ShownPopups)
                headed.Add(("[popup " + popup.TypePopup + "]", popup.transform));
        var skipped = new HashSet<Transform>();
        foreach (var entry in headed)
            skipped.Add(entry.root);

        foreach (var root in EngineLoop.Roots())
            foreach (var line in Lines(root.transform, 0, skipped))
                output.WriteLine(line);
        foreach (var entry in headed)
        {
            if (!entry.root.gameObject.activeInHierarchy)
                continue;
            output.WriteLine(entry.header);
            foreach (var line in Lines(entry.root, 1, null))
                output.WriteLine(line);
        }
        foreach (var control in GUI.Drawn)
            output.WriteLine("gui " + control);
    }

    static List<string> Lines(Transform t, int depth, HashSet<Transform> skipped)
    {
        var lines = new List<string>();
        if (!t.gameObject.activeInHierarchy || (skipped != null && skipped.Contains(t)))
            return lines;
        var own = Describe(t.gameObject);
        var children = new List<string>();
        foreach (Transform child in t)
            children.AddRange(Lines(child, depth + 1, skipped));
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
        var bar = go.GetComponent<tk2dProgressBar>();
        if (bar != null && bar.isActiveAndEnabled)
            text += " " + Mathf.RoundToInt(bar.fillAmount * 100) + "%";
        var skeleton = go.GetComponent<Spine.Unity.SkeletonAnimation>();
        if (skeleton != null && skeleton.AnimationName != null)
            text += " {" + skeleton.AnimationName + "}";
        var button = go.GetComponent<tk2dUIItem>();
        if (button != null && button.isActiveAndEnabled)
            text += " [button]";
        return text;
    }
}
