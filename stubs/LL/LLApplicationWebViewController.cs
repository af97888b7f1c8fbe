// Stand-in for the plug-in layer's in-app web view: each page asked for is recorded in ShownUrls
// (stand-in only) and printed.
using System;
using System.Collections.Generic;

public static class LLApplicationWebViewController
{
    public static readonly List<string> ShownUrls = new List<string>();

    public static void ShowUrlInApplication(string url, string title)
    {
        ShownUrls.Add(url);
        Console.WriteLine("WebView: " + title + " " + url);
    }
}
