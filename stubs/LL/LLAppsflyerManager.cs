// Stand-in for the plug-in layer's install-analytics service: this install's id (made once per run).
using System;

public static class LLAppsflyerManager
{
    static readonly string uid = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "-" + Guid.NewGuid().ToString("N").Substring(0, 16);

    public static string LLAppsFlyerGetAppsFlyerUID() => uid;
}
