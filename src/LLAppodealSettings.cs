/*
 * Holds the ad configuration as a Unity asset, reached through
 * ScriptableSingleton<LLAppodealSettings>.Instance, and turns inspector fields into the values the
 * manager and Android build use. Ad type and banner position choices become integer bit masks, and
 * disable toggles become a list of network names. A fixed dependency string is handed on for
 * splitting into Gradle entries. The static accessors read the shared instance on every call, so
 * they reflect the asset as it stands at that moment.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "LLAppodealSettings")]
public class LLAppodealSettings  : ScriptableSingleton<LLAppodealSettings>
{
	/// <summary>
	/// Bit flags combined with |. REWARDED_VIDEO and NON_SKIPPABLE_VIDEO share 128, so a mask
	/// cannot tell them apart, and NativeAdTypesForType maps either one to native rewarded video.
	/// </summary>
	public const int NONE = 0;
	public const int INTERSTITIAL = 1;
	public const int SKIPPABLE_VIDEO = 2;
	public const int BANNER = 4;
	public const int BANNER_BOTTOM = 8;
	public const int BANNER_TOP = 16;
	public const int BANNER_CENTER = 32;
	public const int REWARDED_VIDEO = 128;
	public const int NON_SKIPPABLE_VIDEO = 128;

	/// <summary>
	/// Strings returned by NetworksDisable, one for each disable toggle below.
	/// </summary>
	private const string NAME_AMAZON = "amazon_ads";
	private const string NAME_APPLOVIN = "applovin"; 
	private const string NAME_CHARTBOOST = "chartboost";
	private const string NAME_MOPUB = "mopub";
	private const string NAME_OPENX = "openx"; 
	private const string NAME_TAPSENSE = "tapsense"; 
	private const string NAME_SMAATO = "smaato"; 
	private const string NAME_MAILRU = "mailru"; 
	private const string NAME_INMOBI = "inmobi"; 
	private const string NAME_ADCOLONY = "adcolony";
	private const string NAME_VUNGLE = "vungle";
	private const string NAME_FACEBOOK = "facebook";
	private const string NAME_STARTAPP = "startapp";
	private const string NAME_YANDEX = "yandex";
	private const string NAME_LIVERAIL = "liverail";
	private const string NAME_SPOTXCHANGE = "spotxchange";
	private const string NAME_UNITYADS = "unity_ads";
	/// <summary>
	/// Three Gradle compile lines separated by tab characters, with $GOOGLE_PLAY_SERVICES and
	/// $SUPPORT_V7 left as Gradle variables; DependenciesGradleElements passes the whole string to
	/// AndroidSettingUtils.SplitString.
	/// </summary>
	private const string DEPENDENCIES_GRADLE_ELEMENTS = "compile \"com.google.android.gms:play-services-ads:$GOOGLE_PLAY_SERVICES\"\tcompile \"com.google.android.gms:play-services-gcm:$GOOGLE_PLAY_SERVICES\"\tcompile \"com.android.support:recyclerview-v7:$SUPPORT_V7\"";

	/// <summary>
	/// Values are inspector indices 0 to 2, not flag bits; TypeBanner maps them to BANNER_TOP,
	/// BANNER_CENTER and BANNER_BOTTOM.
	/// </summary>
	public enum BannerType : int
	{
		Top = 0,
		Center = 1,
		Bottom = 2
	}

	[Header("Key")]
	public string appKey = string.Empty;
	[Header("Ads type")]
	public bool interstitial;
	public bool banner;
	public bool skippableVideo;
	public bool nonSkippableVideo;
	[Header("Banner type")]
	public BannerType bannerType;
	
	/// <summary>
	/// Example: interstitial plus banner gives 5. The banner position never enters this mask;
	/// TypeBanner supplies it.
	/// </summary>
	public int TypeAd
	{
		get
		{
			int result = NONE;
			if(this.interstitial)
			{
				result |= INTERSTITIAL;
			}
			if(this.banner)
			{
				result |= BANNER;
			}
			if(this.skippableVideo)
			{
				result |= SKIPPABLE_VIDEO;
			}
			if(this.nonSkippableVideo)
			{
				result |= NON_SKIPPABLE_VIDEO;
			}
			return result;
		}
	}
	
	/// <summary>
	/// Example: Center gives 32. An enum value cast from outside the three cases leaves the result
	/// 0, so no position bit is set.
	/// </summary>
	public int TypeBanner
	{
		get
		{
			int result = 0;
			switch (this.bannerType)
			{
			case BannerType.Top:
				result = BANNER_TOP;
				break;
			case BannerType.Center:
				result = BANNER_CENTER;
				break;
			case BannerType.Bottom:
				result = BANNER_BOTTOM;
				break;
			}
			return result;
		}
	}
	
	// Networks
	[Header("Networks")]
	public bool disableAmazon;
	public bool disableApplovin;
	public bool disableChartboost;
	public bool disableMopub;
	public bool disableOpenX;
	public bool disableTapSense;
	public bool disableSmaato;
	public bool disableMailRu;
	public bool disableInMobi;
	public bool disableAdColony;
	public bool disableVungle;
	public bool disableFacebook;
	public bool disableStartApp;
	public bool disableYandex;
	public bool disableLiveRail;
	public bool disableSpotXChange;
	public bool disableUnityAds;
	/// <summary>
	/// Names come out in the fixed order of these checks, not in the order they were toggled. With
	/// nothing disabled the array is empty, never null, and each read builds a new list and array.
	/// </summary>
	public string[] NetworksDisable
	{
		get
		{
			List<string> networks = new List<string>();
			if(this.disableAmazon)
			{
				networks.Add(NAME_AMAZON);
			}
			if(this.disableApplovin)
			{
				networks.Add(NAME_APPLOVIN);
			}
			if(this.disableChartboost)
			{
				networks.Add(NAME_CHARTBOOST);
			}
			if(this.disableMopub)
			{
				networks.Add(NAME_MOPUB);
			}
			if(this.disableOpenX)
			{
				networks.Add(NAME_OPENX);
			}
			if(this.disableTapSense)
			{
				networks.Add(NAME_TAPSENSE);
			}
			if(this.disableSmaato)
			{
				networks.Add(NAME_SMAATO);
			}
			if(this.disableMailRu)
			{
				networks.Add(NAME_MAILRU);
			}
			if(this.disableInMobi)
			{
				networks.Add(NAME_INMOBI);
			}
			if(this.disableAdColony)
			{
				networks.Add(NAME_ADCOLONY);
			}
			if(this.disableVungle)
			{
				networks.Add(NAME_VUNGLE);
			}
			if(this.disableFacebook)
			{
				networks.Add(NAME_FACEBOOK);
			}
			if(this.disableStartApp)
			{
				networks.Add(NAME_STARTAPP);
			}
			if(this.disableYandex)
			{
				networks.Add(NAME_YANDEX);
			}
			if(this.disableLiveRail)
			{
				networks.Add(NAME_LIVERAIL);
			}
			if(this.disableSpotXChange)
			{
				networks.Add(NAME_SPOTXCHANGE);
			}
			if(this.disableUnityAds)
			{
				networks.Add(NAME_UNITYADS);
			}
			return networks.ToArray();
		}
	}

	[Header("Debug")]
	public bool enableDebug;
	[Header("Use Smart Banner")]
	public bool useSmartBanner;
	[Header("Use Banner Animation")]
	public bool useBannerAnimation;
	[Header("Use 728x90 Banners")]
	public bool use728x90Banners;

	/// <summary>
	/// Reads and writes the shared instance's androidSettings field, so setting it changes the
	/// asset instance held in memory.
	/// </summary>
	public static AndroidBuildSettings AndroidSettings
	{
		get
		{
			return ScriptableSingleton<LLAppodealSettings>.Instance.androidSettings;
		}
		set
		{
			ScriptableSingleton<LLAppodealSettings>.Instance.androidSettings = value;
		}
	}
	
	public static string[] DependenciesGradleElements
	{
		get
		{
			return AndroidSettingUtils.SplitString(DEPENDENCIES_GRADLE_ELEMENTS);
		}
	}
	
	[Header("Android build settings")]
	public AndroidBuildSettings androidSettings;
	
	/// <summary>
	/// Each accessor reads Instance afresh, so Initialize picks up whatever the asset holds when it
	/// runs; AdType and DisableNetworks also recompute their mask or array on every call.
	/// </summary>
	public static string AppKey()
	{
		return ScriptableSingleton<LLAppodealSettings>.Instance.appKey;
	}
	
	public static int AdType()
	{
		return ScriptableSingleton<LLAppodealSettings>.Instance.TypeAd;
	}
	
	public static int GetBannerType()
	{
		return ScriptableSingleton<LLAppodealSettings>.Instance.TypeBanner;
	}
	
	public static bool IsDebug()
	{
		return ScriptableSingleton<LLAppodealSettings>.Instance.enableDebug;
	}
	
	public static string[] DisableNetworks()
	{
		return ScriptableSingleton<LLAppodealSettings>.Instance.NetworksDisable;
	}

	public static bool UseSmartBanner ()
	{
		return ScriptableSingleton<LLAppodealSettings>.Instance.useSmartBanner;
	}

	public static bool UseBannerAnimation ()
	{
		return ScriptableSingleton<LLAppodealSettings>.Instance.useBannerAnimation;
	}

	public static bool Use728x90Banners ()
	{
		return ScriptableSingleton<LLAppodealSettings>.Instance.use728x90Banners;
	}
}
