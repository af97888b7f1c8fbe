using System.IO;
using UnityEngine;

/// <summary>
/// What `show` prints: the scene's active objects, one a line, indented under their parents.
/// </summary>
public static class ScreenPrinter
{
    public static void Print(TextWriter output)
    {
        foreach (var root in EngineLoop.Roots())
            Print(root.transform, 0, output);
    }

    static void Print(Transform t, int depth, TextWriter output)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        output.WriteLine(new string(' ', depth * 2) + t.name);
        foreach (Transform child in t)
            Print(child, depth + 1, output);
    }
}
