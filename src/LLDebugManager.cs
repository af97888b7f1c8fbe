/*
 * Draws an on-screen debug overlay with a show/hide toggle, frame rate, reserved memory and app
 * version, plus a row of buttons that call ad and promo methods found by reflection. Awake sizes
 * the buttons from the screen and builds the label style and rectangles. OnEnable and OnDisable
 * attach and detach the draw handler on the CustomGUI.OnDebugGUI event. Each draw pass resets a
 * shared horizontal offset, and ShowGUIButton places each resolvable button there and advances it,
 * so call order sets the left-to-right button order.
 */
using System;
using UnityEngine;
using UnityEngine.Profiling;
using System.Reflection;

public class LLDebugManager : SingletonMonoBehaviour<LLDebugManager>
{
#region Constants

	/// <summary>
	/// Class names are resolved at runtime with Type.GetType, so a manager class that cannot be
	/// found by that name gets no button; the labels are the short button captions.
	/// </summary>
	private const string IRONSOURCE_CLASS_NAME = "LLIronSourceManager";
	private const string IRONSOURCE_SHOW_VIDEO_METHOD_NAME = "ShowVideo";
	private const string IRONSOURCE_SHOW_VIDEO_LABEL = "IV";
	private const string IRONSOURCE_SHOW_INTERSTITIAL_METHOD_NAME = "ShowInterstitial";
	private const string IRONSOURCE_SHOW_INTERSTITIAL_LABEL = "II";


	private const string APPLOVIN_CLASS_NAME = "LLAppLovinManager";
	private const string APPLOVIN_SHOW_VIDEO_METHOD_NAME = "ShowVideo";
	private const string APPLOVIN_SHOW_VIDEO_LABEL = "AV";
	private const string APPLOVIN_SHOW_INTERSTITIAL_METHOD_NAME = "ShowInterstitial";
	private const string APPLOVIN_SHOW_INTERSTITIAL_LABEL = "AI";


	private const string MOPUB_CLASS_NAME = "LLMoPubManager";
	private const string MOPUB_SHOW_VIDEO_METHOD_NAME = "ShowVideo";
	private const string MOPUB_SHOW_VIDEO_LABEL = "MV";
	private const string MOPUB_SHOW_INTERSTITIAL_METHOD_NAME = "ShowInterstitial";
	private const string MOPUB_SHOW_INTERSTITIAL_LABEL = "MI";

	private const string TAPDAQ_CLASS_NAME = "LLTapdaqManager";
	private const string TAPDAQ_SHOW_INTERSTITIAL_METHOD_NAME = "ShowInterstitial";
	private const string TAPDAQ_SHOW_INTERSTITIAL_LABEL = "TI";
	
	private const string CROSSPROMO_CLASS_NAME = "LLCrossPromoManager";
	private const string CROSSPROMO_SHOW_INTERSTITIAL_METHOD_NAME = "ShowPromo";
	private const string CROSSPROMO_SHOW_INTERSTITIAL_LABEL = "CP";
	
	private const string ON_OFF_LABEL = "ON/OFF";
	
#endregion
	
#region Members

	private uint mb;
	private uint free;
	
	private float buttonsOffset;
	private float buttonSize;
	
	private string bundleVersion;
	private string bundleShortVersion;
	
	private GUIStyle labelsStyle;
	
	/// <summary>
	/// Starts true, so stats and buttons are visible until the toggle is first pressed.
	/// </summary>
	private bool isNeedToShow = true;
	
	private Rect needToShowRect;
	private Rect fpsRect;
	private Rect usedMemoryRect;
	private Rect drawCallsRect;
	private Rect bundleVersionRect;

	/// <summary>
	/// Built once in Awake and reused every frame as the one-argument list for methods that take a
	/// single string.
	/// </summary>
	private object[] emptyStringParameter;
#endregion
	
#region MonoBehaviour

	protected override void Awake()
	{
		base.Awake();

		// The square button side is the shorter screen side divided by 12.8; at 1080 by 1920 that
		// is 84.375 pixels.
		buttonSize = Mathf.Min(ScreenDimensions.Height, ScreenDimensions.Width) / 12.8f;
		labelsStyle = new GUIStyle();
		labelsStyle.fontSize = 30;
		labelsStyle.fontStyle = FontStyle.Bold;
		labelsStyle.normal.textColor = Color.magenta;
		labelsStyle.alignment = TextAnchor.UpperLeft;
		
		// The toggle sits in the bottom-left corner, and the ad buttons follow on the same row to
		// its right.
		needToShowRect = new Rect(0 , Screen.height - buttonSize, buttonSize, buttonSize);
		// Label positions are fixed pixel offsets stacked 30 pixels apart and are not scaled to
		// the screen.
		fpsRect = new Rect(70, 30, 200, 30);
		usedMemoryRect = new Rect(70, 60, 200, 30);
		drawCallsRect = new Rect(70, 90, 200, 30);
		bundleVersionRect = new Rect(70, 120, 200, 30);

		emptyStringParameter = new object[] { string.Empty };
	}
	
	private void OnEnable()
	{
		// Paired with the removal in OnDisable so the handler does not stay on the event while
		// this component is disabled.
		CustomGUI.OnDebugGUI += CustomGUI_OnDebugGUI;
	}
	
	private void OnDisable()
	{
		CustomGUI.OnDebugGUI -= CustomGUI_OnDebugGUI;
	}

#endregion
	
#region OnDebugGUI
	
	private void CustomGUI_OnDebugGUI()
	{
		// Drawn even while hidden so the overlay can be switched back on.
		if (GUI.Button(needToShowRect, ON_OFF_LABEL))
		{
			isNeedToShow = !isNeedToShow;
		}
		
		if (isNeedToShow)
		{
			// Rate from the last frame only; a 0.02 s frame shows as "50 FPS", with the format
			// rounding to a whole number.
			float fps = 1.0f / Time.deltaTime;
			GUI.Label(fpsRect, string.Format("{0:0.} FPS", fps), labelsStyle);
			
			// Integer division by 1048576 gives whole megabytes; 157286400 bytes shows as 150.
			mb = (uint)(Profiler.GetTotalReservedMemoryLong() / (1024 * 1024));
			free = 0;
			GUI.Label(usedMemoryRect, string.Format("{0:0} MB USED / {1:0} MB FREE", mb, free), labelsStyle);
			
			bundleVersion = "0";
			bundleShortVersion =  Application.version;
			GUI.Label(bundleVersionRect, string.Format("{0}({1})", bundleShortVersion, bundleVersion), labelsStyle);
			
			// Reset every pass so the first ad button lands at x = buttonSize, right after the
			// toggle.
			buttonsOffset = buttonSize;
			
			// IronSource
			ShowGUIButton(IRONSOURCE_CLASS_NAME, IRONSOURCE_SHOW_VIDEO_METHOD_NAME, IRONSOURCE_SHOW_VIDEO_LABEL);
			ShowGUIButton(IRONSOURCE_CLASS_NAME, IRONSOURCE_SHOW_INTERSTITIAL_METHOD_NAME, IRONSOURCE_SHOW_INTERSTITIAL_LABEL);
	
			// AppLovin
			ShowGUIButton(APPLOVIN_CLASS_NAME, APPLOVIN_SHOW_VIDEO_METHOD_NAME, APPLOVIN_SHOW_VIDEO_LABEL, emptyStringParameter);
			// Both AppLovin calls pass one empty-string argument; the other managers are called
			// with no arguments.
			ShowGUIButton(APPLOVIN_CLASS_NAME, APPLOVIN_SHOW_INTERSTITIAL_METHOD_NAME, APPLOVIN_SHOW_INTERSTITIAL_LABEL, emptyStringParameter);
			
			// MoPub
			ShowGUIButton(MOPUB_CLASS_NAME, MOPUB_SHOW_VIDEO_METHOD_NAME, MOPUB_SHOW_VIDEO_LABEL);
			ShowGUIButton(MOPUB_CLASS_NAME, MOPUB_SHOW_INTERSTITIAL_METHOD_NAME, MOPUB_SHOW_INTERSTITIAL_LABEL);
			
			// Tapdaq
			ShowGUIButton(TAPDAQ_CLASS_NAME, TAPDAQ_SHOW_INTERSTITIAL_METHOD_NAME, TAPDAQ_SHOW_INTERSTITIAL_LABEL);
			
			// CrossPromo
			ShowGUIButton(CROSSPROMO_CLASS_NAME, CROSSPROMO_SHOW_INTERSTITIAL_METHOD_NAME, CROSSPROMO_SHOW_INTERSTITIAL_LABEL);
		}
	}
	
	private void ShowGUIButton(string className, string methodName, string buttonLabel, object[] parameters = null)
	{
		// An empty name, unresolved class or missing method draws nothing and takes no slot, so
		// later buttons shift left to close the gap.
		if (!string.IsNullOrEmpty(className) && !string.IsNullOrEmpty(methodName))
		{
			Type classType = Type.GetType(className);
			if (classType != null)
			{
				// With no binding flags this finds only public methods with that name.
				MethodInfo methodInfo = classType.GetMethod(methodName);
				if (methodInfo != null)
				{
					if (GUI.Button(new Rect(buttonsOffset , Screen.height - buttonSize, buttonSize, buttonSize), buttonLabel))
					{
						// A null parameters array invokes the method with no arguments.
						methodInfo.Invoke(classType, parameters);
					}
					
					// Advances only after a button was actually drawn.
					buttonsOffset += buttonSize;
				}
			}
		}
	}
	
	#endregion
}
