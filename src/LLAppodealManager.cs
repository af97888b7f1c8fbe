/*
 * Wraps an Android ad plugin behind static C# calls. Each public member forwards to a native
 * static method by name through LLAndroidJavaSingletone, and reads keys and banner options from
 * LLAppodealSettings. Callers must call SetUserConsent before Initialize: the static
 * isConsentSpecified flag enforces this, and Initialize quits the application otherwise.
 * Initialize starts the native side, hands it proxy callbacks wrapping the private handler
 * methods, then sets up banners. Each handler logs the native event and raises the matching public
 * static event, so game code subscribes to those events rather than to the native layer.
 */
using System;
using UnityEngine;

public sealed class LLAppodealManager
{
	/// <summary>
	/// Native method names passed as plain strings to CallStatic, so any rename has to match the
	/// native side by hand; the compiler cannot check them.
	/// </summary>
	private const string METHOD_INIT = "LLAppodealInit";
	private const string METHOD_SET_USER_CONSENT = "LLAppodealSetUserConsent";
	private const string METHOD_SET_APPSFLYER_ID = "LLAppodealSetAppsflyerId";
	private const string METHOD_SETUP_BANNERS = "LLAppodealSetupBanners";
	private const string METHOD_IS_BANNER_AVALAIBLE = "LLAppodealIsBannerAvailable";
	private const string METHOD_IS_VIDEO_AVALAIBLE = "LLAppodealIsVideoAvailable";
	private const string METHOD_IS_INTERSTITIAL_AVALAIBLE = "LLAppodealIsInterstitialAvailable";
	private const string METHOD_SHOW_BANNER = "LLAppodealShowBanner";
	private const string METHOD_HIDE_BANNER = "LLAppodealHideBanner";
	private const string METHOD_DESTROY_BANNER = "LLAppodealDestroyBanner";
	private const string METHOD_SHOW_INTERSTITIAL = "LLAppodealShowInterstitial";
	private const string METHOD_SHOW_VIDEO = "LLAppodealShowRewardedVideo";
	private const string METHOD_SET_INTERSTITIAL_CALLBACKS = "LLAppodealSetInterstitialCallbacks";
	private const string METHOD_SET_VIDEO_CALLBACKS = "LLAppodealSetVideoCallbacks";
	private const string METHOD_SET_BANNER_CALLBACKS = "LLAppodealSetBannerCallbacks";

	/// <summary>
	/// Bit flags for native ad types; AppodealAdTypeAll is 1|2|4 = 7, so it does not include
	/// AppodealAdTypeRewardedVideo (16).
	/// </summary>
	private const int AppodealAdTypeInterstitial = 1;
	private const int AppodealAdTypeVideo = 2;
	private const int AppodealAdTypeBanner = 4;
	private const int AppodealAdTypeRewardedVideo = 16;
	private const int AppodealAdTypeAll = 7;
	
	/// <summary>
	/// Show styles are whole codes returned by NativeShowStyleForType, not masks to be combined
	/// with |.
	/// </summary>
	private const int AppodealShowStyleInterstitial = 1;
	private const int AppodealShowStyleVideo = 2;
	private const int AppodealShowStyleVideoOrInterstitial = 3;
	private const int AppodealShowStyleBannerTop = 4;
	private const int AppodealShowStyleBannerCenter = 5;
	private const int AppodealShowStyleBannerBottom = 6;
	private const int AppodealShowStyleRewardedVideo = 7;
	
	/// <summary>
	/// Raised by the private handlers below, each after a null check, so having no subscribers
	/// never throws; a bool argument carries the value the native callback passed in.
	/// </summary>
	public static event Action<bool> OnAppodealInterstitialLoad, OnAppodealInterstitialShow;
	public static event Action OnAppodealInterstitialClicked;
	public static event Action OnAppodealInterstitialFinish;
	public static event Action<bool> OnAppodealSkippableVideoLoad;
	public static event Action OnAppodealSkippableVideoShow;
	public static event Action OnAppodealSkippbaleVideoFinish;
	public static event Action<bool> OnAppodealNonSkippableVideoLoad;
	public static event Action<bool> OnAppodealNonSkippableVideoShow;
	public static event Action<bool> OnAppodealNonSkippbaleVideoFinish;
	public static event Action<bool> OnAppodealBannerLoad;
	public static event Action OnAppodealBannerShow;
	
	/// <summary>
	/// Set only by SetUserConsent and never cleared; being static and in memory, it starts false on
	/// every launch, so consent must be given again before each Initialize.
	/// </summary>
	private static bool isConsentSpecified = false;
	
	/// <summary>
	/// Answers true with no native query; ShowSkippableVideo likewise returns true without a call.
	/// </summary>
	public static bool IsSkippableVideoAvailable
	{
		get
		{
			return true;
		}
	}
	
	/// <summary>
	/// Queried from the native side on every read, so polling it each frame, as TestAppodeal's
	/// OnGUI does, makes a native call on each pass.
	/// </summary>
	public static bool IsNonSkippableVideoAvailable
	{
		get
		{
			
			return LLAndroidJavaSingletone<LLAppodealManager>.CallStatic<bool>(METHOD_IS_VIDEO_AVALAIBLE);
		}
	}
	
	public static bool IsInterstitialAvailable
	{
		get
		{
			return LLAndroidJavaSingletone<LLAppodealManager>.CallStatic<bool>(METHOD_IS_INTERSTITIAL_AVALAIBLE);
		}
	}
	
	public static bool IsBannerAvailable
	{
		get
		{
			return LLAndroidJavaSingletone<LLAppodealManager>.CallStatic<bool>(METHOD_IS_BANNER_AVALAIBLE);
		}
	}
	
	/// <summary>
	/// The flag is set after the native call whatever isConsentAvailable is, so passing false still
	/// lets Initialize proceed.
	/// </summary>
	public static void SetUserConsent(bool isConsentAvailable)
	{
		LLAndroidJavaSingletone<LLAppodealManager>.CallStatic(METHOD_SET_USER_CONSENT, isConsentAvailable);
		//WE CAN'T CHECK FOR CONSENT IN ANDROID, SO WE FORCE IT TO BE SPECIFIED
		isConsentSpecified = true;
	}
	
	public static void Initialize()
	{
		
		// Without consent it logs and calls Application.Quit, which the Unity Editor ignores, so
		// there the method just returns; no native call is made on this path.
		if (!isConsentSpecified) {
			Debug.LogError ("You should call SetUserConsent method before Initialize!");
			Application.Quit ();
		} else {
			// Init goes first with the key and debug flag from LLAppodealSettings; callback
			// registration and banner setup follow it.
			LLAndroidJavaSingletone<LLAppodealManager>.CallStatic(METHOD_INIT, LLAppodealSettings.AppKey(), LLAppodealSettings.IsDebug());
			// Arguments are positional: present, dismiss, clicked. The dismiss wrapper gets 0.05f
			// where the others get -1f.
			LLAndroidJavaSingletone<LLAppodealManager>.CallStatic(METHOD_SET_INTERSTITIAL_CALLBACKS, 
			                                                      LLAndroidJavaCallback.ProxyCallback(new Action<bool>(LLAppodealManager.InterstitialDidPresent), -1f), 
			                                                      LLAndroidJavaCallback.ProxyCallback(new Action(LLAppodealManager.InterstitialDidDismiss), 0.05f), 
			                                                      LLAndroidJavaCallback.ProxyCallback(new Action(LLAppodealManager.InterstitialClicked), -1f));
			// The video callbacks route to the RewardedVideo handlers, so they raise the
			// NonSkippable events, not the Skippable ones.
			LLAndroidJavaSingletone<LLAppodealManager>.CallStatic(METHOD_SET_VIDEO_CALLBACKS, 
			                                                      LLAndroidJavaCallback.ProxyCallback(new Action<bool>(LLAppodealManager.RewardedVideoDidPresent), -1f), 
			                                                      LLAndroidJavaCallback.ProxyCallback(new Action<bool>(LLAppodealManager.RewardedVideoDidDismiss), 0.05f));
			LLAndroidJavaSingletone<LLAppodealManager>.CallStatic(METHOD_SET_BANNER_CALLBACKS, 
			                                                      LLAndroidJavaCallback.ProxyCallback(new Action<bool>(LLAppodealManager.BannerDidLoaded), -1f), 
			                                                      LLAndroidJavaCallback.ProxyCallback(new Action(LLAppodealManager.BannerDidPresent), -1f));
			// Passes the position bit from GetBannerType (16, 32 or 8 for Top, Center, Bottom)
			// plus three banner flags, all read from the asset at this moment.
			LLAndroidJavaSingletone<LLAppodealManager>.CallStatic(METHOD_SETUP_BANNERS, LLAppodealSettings.GetBannerType(), LLAppodealSettings.UseSmartBanner(), LLAppodealSettings.UseBannerAnimation(), LLAppodealSettings.Use728x90Banners());
		}
	}

	public static void SetAppsflyerId (string id) {
		LLAndroidJavaSingletone<LLAppodealManager>.CallStatic(METHOD_SET_APPSFLYER_ID, id);
	}
	
	/// <summary>
	/// Returns true as soon as the native call returns; the value says nothing about whether a
	/// banner was loaded or shown.
	/// </summary>
	public static bool ShowBanner()
	{
		LLAndroidJavaSingletone<LLAppodealManager>.CallStatic(METHOD_SHOW_BANNER);
		return true;
	}
	
	public static void HideBanner()
	{
		LLAndroidJavaSingletone<LLAppodealManager>.CallStatic(METHOD_HIDE_BANNER);
	}
	
	/// <summary>
	/// Same pattern: true whatever happened natively, so callers check IsInterstitialAvailable
	/// beforehand.
	/// </summary>
	public static bool ShowInterstitial()
	{
		LLAndroidJavaSingletone<LLAppodealManager>.CallStatic(METHOD_SHOW_INTERSTITIAL);
		return true;
	}
	
	public static bool ShowSkippableVideo()
	{
		return true;
	}
	
	/// <summary>
	/// Uses the rewarded-video native method; its open and close events arrive as
	/// OnAppodealNonSkippableVideoShow and OnAppodealNonSkippbaleVideoFinish.
	/// </summary>
	public static bool ShowNonSkipableVideo()
	{
		LLAndroidJavaSingletone<LLAppodealManager>.CallStatic(METHOD_SHOW_VIDEO);
		return true;
	}
	
	/// <summary>
	/// Returns an empty string, so a version row shows nothing after its prefix.
	/// </summary>
	public static string GetVersion()
	{
		return string.Empty;
	}
	
	/// <summary>
	/// Converts a mask built from LLAppodealSettings flags into native ad type bits. Example: 5
	/// (INTERSTITIAL|BANNER) keeps bit 1, matches a banner flag, adds 4 and gives 5. 130
	/// (SKIPPABLE_VIDEO|REWARDED_VIDEO) gives 2|16 = 18.
	/// </summary>
	private static int NativeAdTypesForType(int adTypes)
	{
		int res = 0;
		if ((adTypes & AppodealAdTypeInterstitial) > 0) {
			res |= AppodealAdTypeInterstitial;
		}
		if ((adTypes & AppodealAdTypeVideo) > 0) {
			res |= AppodealAdTypeVideo;
		}
		// Any of the four banner flags (4, 8, 16, 32) collapses to the single native banner bit 4,
		// so the position does not survive this conversion.
		if ((adTypes & (LLAppodealSettings.BANNER | LLAppodealSettings.BANNER_BOTTOM)) > 0 || ((adTypes & LLAppodealSettings.BANNER_CENTER) > 0) || ((adTypes & LLAppodealSettings.BANNER_TOP) > 0)) {
			res |= AppodealAdTypeBanner;
		}
		if ((adTypes & LLAppodealSettings.REWARDED_VIDEO) > 0 || (adTypes & LLAppodealSettings.NON_SKIPPABLE_VIDEO) > 0) {
			res |= AppodealAdTypeRewardedVideo;
		}
		return res;
	}
	
	/// <summary>
	/// Tests interstitial and video first: 3 (1|2) gives VideoOrInterstitial, 2 gives Video and 1
	/// gives Interstitial. Masks with neither bit fall through to the later tests, and 0 comes back
	/// when none match.
	/// </summary>
	private static int NativeShowStyleForType(int adTypes)
	{
		bool hasNativeInterstitial = (adTypes & AppodealAdTypeInterstitial) > 0;
		bool hasNativeVideo = (adTypes & AppodealAdTypeVideo) > 0;
		if (hasNativeInterstitial && hasNativeVideo) {
			return AppodealShowStyleVideoOrInterstitial;
		}
		else {
			if (hasNativeVideo) {
				return AppodealShowStyleVideo;
			}
			else {
				if (hasNativeInterstitial) {
					return AppodealShowStyleInterstitial;
				}
				else {
					if ((adTypes & AppodealAdTypeRewardedVideo) > 0) {
						return AppodealShowStyleBannerTop;
					} else if ((adTypes & (LLAppodealSettings.BANNER_CENTER)) > 0)
						return AppodealShowStyleBannerCenter;
					else if ((adTypes & (LLAppodealSettings.BANNER_BOTTOM)) > 0)
						return AppodealShowStyleBannerBottom;
					else if ((adTypes & (LLAppodealSettings.NON_SKIPPABLE_VIDEO)) > 0)
						return AppodealShowStyleRewardedVideo;
					
					return 0;
				}
			}
		}
	}

	/// <summary>
	/// Signatures named by the MonoPInvokeCallback attributes, which AOT builds need before native
	/// code can call these static methods.
	/// </summary>
	private delegate void LLAppodealNativeDelegateStatus(bool result);
	private delegate void LLAppodealNativeDelegate();

	[AOT.MonoPInvokeCallback(typeof(LLAppodealNativeDelegateStatus))]
	private static void InterstitialDidLoad(bool result) {
		Debug.Log("Interstitial loaded = " + result.ToString());
		if (OnAppodealInterstitialLoad != null)
			OnAppodealInterstitialLoad(result);
	}

	[AOT.MonoPInvokeCallback(typeof(LLAppodealNativeDelegateStatus))]
	private static void InterstitialDidPresent(bool result) {
		Debug.Log("Interstitial opened");
		if (OnAppodealInterstitialShow != null)
			OnAppodealInterstitialShow(result);
	}

	[AOT.MonoPInvokeCallback(typeof(LLAppodealNativeDelegate))]
	private static void InterstitialDidDismiss() {
		Debug.Log("Interstitial closed");
		if (OnAppodealInterstitialFinish != null)
			OnAppodealInterstitialFinish();
	}

	/// <summary>
	/// Logs through CustomDebug and has no MonoPInvokeCallback attribute. Being private, within
	/// this class it is reached through the proxy built in Initialize.
	/// </summary>
	private static void InterstitialClicked() {
		CustomDebug.Log("Interstitial clicked");
		if (OnAppodealInterstitialClicked != null)
			OnAppodealInterstitialClicked();
	}

	/// <summary>
	/// Raises the Skippable events: load result here, then close and open below.
	/// </summary>
	[AOT.MonoPInvokeCallback(typeof(LLAppodealNativeDelegateStatus))]
	private static void VideoDidLoad(bool result) {
		Debug.Log("Skippable Video loaded = " + result.ToString());
		if (OnAppodealSkippableVideoLoad != null)
			OnAppodealSkippableVideoLoad(result);
	}

	[AOT.MonoPInvokeCallback(typeof(LLAppodealNativeDelegate))]
	private static void VideoDidDismiss() {
		Debug.Log("Skippable Video closed");
		if (OnAppodealSkippbaleVideoFinish != null)
			OnAppodealSkippbaleVideoFinish();
	}

	[AOT.MonoPInvokeCallback(typeof(LLAppodealNativeDelegate))]
	private static void VideoDidPresent() {
		Debug.Log("Skippable Video opened");
		if (OnAppodealSkippableVideoShow != null)
			OnAppodealSkippableVideoShow();
	}

	[AOT.MonoPInvokeCallback(typeof(LLAppodealNativeDelegateStatus))]
	private static void RewardedVideoDidLoad(bool result) {
		Debug.Log("Rewarded Video loaded = " + result.ToString());
		if (OnAppodealNonSkippableVideoLoad != null)
			OnAppodealNonSkippableVideoLoad(result);
	}

	[AOT.MonoPInvokeCallback(typeof(LLAppodealNativeDelegateStatus))]
	private static void RewardedVideoDidDismiss(bool result) {
		Debug.Log("Rewarded Video closed");
		if (OnAppodealNonSkippbaleVideoFinish != null)
			OnAppodealNonSkippbaleVideoFinish(result);
	}

	[AOT.MonoPInvokeCallback(typeof(LLAppodealNativeDelegateStatus))]
	private static void RewardedVideoDidPresent(bool result) {
		Debug.Log("Rewarded Video opened");
		if (OnAppodealNonSkippableVideoShow != null)
			OnAppodealNonSkippableVideoShow(result);
	}

	[AOT.MonoPInvokeCallback(typeof(LLAppodealNativeDelegateStatus))]
	private static void BannerDidLoaded(bool result) {
		Debug.Log("Banner loaded : " + result.ToString());
		if (OnAppodealBannerLoad != null)
			OnAppodealBannerLoad(result);
	}

	[AOT.MonoPInvokeCallback(typeof(LLAppodealNativeDelegate))]
	private static void BannerDidPresent() {
		Debug.Log("Banner opened");
		if (OnAppodealBannerShow != null)
			OnAppodealBannerShow();
	}
}
