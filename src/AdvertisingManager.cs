using System;
using UnityEngine;

/// <summary>
/// The game's ads over the ad network bridge (LLAppodealManager): rewarded videos that report their
/// end to the caller, interstitials and the banner. Neither an interstitial nor the banner shows while
/// the player has no-ads.
/// </summary>
public class AdvertisingManager : SingletonMonoBehaviour<AdvertisingManager>
{
    /// <summary>
    /// Raised when the banner is on screen.
    /// </summary>
    public static event Action OnBanerShow;

    private Action<bool> videoCallback;

    private void OnEnable()
    {
        LLAppodealManager.OnAppodealNonSkippableVideoShow += LLAppodealManager_OnVideoShow;
        LLAppodealManager.OnAppodealNonSkippbaleVideoFinish += LLAppodealManager_OnVideoFinish;
        LLAppodealManager.OnAppodealBannerShow += LLAppodealManager_OnBannerShow;
    }

    private void OnDisable()
    {
        LLAppodealManager.OnAppodealNonSkippableVideoShow -= LLAppodealManager_OnVideoShow;
        LLAppodealManager.OnAppodealNonSkippbaleVideoFinish -= LLAppodealManager_OnVideoFinish;
        LLAppodealManager.OnAppodealBannerShow -= LLAppodealManager_OnBannerShow;
    }

    /// <summary>
    /// The game asks no consent question of its own, so the plug-in is given consent before it starts.
    /// </summary>
    private void Start()
    {
        LLAppodealManager.SetUserConsent(true);
        LLAppodealManager.Initialize();
    }

    /// <summary>
    /// A video can play only with a connection and one ready on the network's side.
    /// </summary>
    public bool IsVideoAvailable(string placement)
    {
        return Application.internetReachability != NetworkReachability.NotReachable && LLAppodealManager.IsNonSkippableVideoAvailable;
    }

    /// <summary>
    /// Plays a rewarded video; the callback gets true once it was watched to the end, and false when
    /// none could be shown (the player is told why: no connection or no video) or it was cut short.
    /// </summary>
    public void ShowVideo(string placement, Action<bool> callback)
    {
        if (!IsVideoAvailable(placement))
        {
            GUIManager.ShowMessagePopup(Application.internetReachability == NetworkReachability.NotReachable ? MessagePopup.MessageType.NoInternet : MessagePopup.MessageType.NoVideo);
            if (callback != null)
            {
                callback(false);
            }
            return;
        }
        videoCallback = callback;
        LLAppodealManager.ShowNonSkipableVideo();
    }

    public void ShowInterstitial(string placement)
    {
        if (!SingletonMonoBehaviour<StatisticsManager>.Instance.IsNoADSEnable && LLAppodealManager.IsInterstitialAvailable)
        {
            LLAppodealManager.ShowInterstitial();
        }
    }

    public void ShowBanner()
    {
        if (!SingletonMonoBehaviour<StatisticsManager>.Instance.IsNoADSEnable)
        {
            LLAppodealManager.ShowBanner();
        }
    }

    public void HideBanner()
    {
        LLAppodealManager.HideBanner();
    }

    private void FinishVideo(bool result)
    {
        Action<bool> callback = videoCallback;
        videoCallback = null;
        if (callback != null)
        {
            callback(result);
        }
    }

    private void LLAppodealManager_OnVideoShow(bool isShown)
    {
        if (!isShown)
        {
            FinishVideo(false);
        }
    }

    private void LLAppodealManager_OnVideoFinish(bool isFinished)
    {
        FinishVideo(isFinished);
    }

    private void LLAppodealManager_OnBannerShow()
    {
        if (OnBanerShow != null)
        {
            OnBanerShow();
        }
    }
}
