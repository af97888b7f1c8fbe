// Stand-in for the plug-in layer's vibration service: the device does not shake; each vibration played
// while vibration is on is recorded in Played (stand-in only). The on/off switch is kept in the prefs.
using System.Collections.Generic;
using UnityEngine;

public enum VibrationType
{
    NotificationSuccess,
    ImpactMedium
}

public static class LLVibrationManager
{
    const string EnabledKey = "ll_vibration_enabled";

    public static readonly List<VibrationType> Played = new List<VibrationType>();

    public static bool IsVibrationEnabled
    {
        get => PlayerPrefs.GetInt(EnabledKey, 1) == 1;
        set => PlayerPrefs.SetInt(EnabledKey, value ? 1 : 0);
    }

    public static void PlayVibration(VibrationType type)
    {
        if (IsVibrationEnabled)
            Played.Add(type);
    }
}
