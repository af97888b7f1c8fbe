// Stand-in for the plug-in layer's application state service: OnApplicationEnteredBackground(true) is
// raised when the engine pauses the application (false when it comes back).
using System;
using UnityEngine;

public static class LLApplicationStateRegister
{
    public static event Action<bool> OnApplicationEnteredBackground;

    static LLApplicationStateRegister()
    {
        Application.focusChanged += focus => OnApplicationEnteredBackground?.Invoke(!focus);
    }
}
