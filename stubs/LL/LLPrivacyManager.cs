// Stand-in for the plug-in layer's privacy service: the player is where the terms button is shown, and
// the terms address comes from the setting GAME_TERMS_URL (default a page on this machine).
using System;

public class LLPrivacyManager
{
    public static readonly LLPrivacyManager Instance = new LLPrivacyManager();

    public bool IsPrivacyButtonAvailable => true;

    public void GetTermsAndPolicyURI(Action<bool, string> callback)
    {
        callback(true, Environment.GetEnvironmentVariable("GAME_TERMS_URL") ?? "http://127.0.0.1:8080/terms");
    }
}
