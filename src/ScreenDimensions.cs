using UnityEngine;

/// <summary>
/// The screen's size in pixels, and whether the device is an Android phone taller than 16:9.
/// </summary>
public static class ScreenDimensions
{
    private const float WIDE_SCREEN_RATIO = 16f / 9f;

    public static int Width
    {
        get { return Screen.width; }
    }

    public static int Height
    {
        get { return Screen.height; }
    }

    public static bool IsAndroidDeviceTall
    {
        get
        {
            float ratio = (float)Mathf.Max(Width, Height) / Mathf.Min(Width, Height);
            return Application.platform == RuntimePlatform.Android && ratio > WIDE_SCREEN_RATIO + 0.01f;
        }
    }
}
