using UnityEngine;

/// <summary>
/// The screen's size in pixels, and whether the game runs on an Android phone taller than 16:9.
/// </summary>
public static class ScreenDimensions
{
	private const float TALL_ASPECT = 16f / 9f;

	public static float Width
	{
		get { return Screen.width; }
	}

	public static float Height
	{
		get { return Screen.height; }
	}

	public static bool IsAndroidDeviceTall
	{
		get
		{
			float longSide = Mathf.Max(Screen.width, Screen.height);
			float shortSide = Mathf.Min(Screen.width, Screen.height);
			return Application.platform == RuntimePlatform.Android && shortSide > 0 && longSide / shortSide > TALL_ASPECT + 0.01f;
		}
	}
}
