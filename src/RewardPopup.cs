/*
 * Offers the player a pending reward from ProposalManager, with one of three ways to double it
 * chosen by subscription state. Show spawns shine particles under each effect transform, fills the
 * labels, starts the cat animation and activates exactly one double button; Hide destroys those
 * particles. Every path that grants coins also schedules a reward notification for 09:45:02 the
 * next day. The ok button pays the plain amount, while the ad, gems and free buttons pay twice the
 * amount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DigitalRubyShared;
using QuestSystem;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class RewardPopup : GUIPopup
{
	private const string GEMS_BUTTON_LABEL = "ui.reward.popup.double.button.gems.label";

	[SerializeField] private tk2dUIItem doubleButton;
	[SerializeField] private tk2dUIItem okButton;
	[SerializeField] private tk2dTextMesh rewardLabel;
	[SerializeField] private tk2dTextMesh rewardLabelShadow;
	[SerializeField] private tk2dTextMesh rewardSecondLabel;
	
	[SerializeField] private Transform headerEffectTransform;
	[SerializeField] private List<Transform> effectTransforms = new List<Transform>();
	[SerializeField] private GUIControl scaleButtonControl;

	[SerializeField] private SkeletonAnimation catAnimation;

	[SerializeField, SpineAnimation] private string appearAnimationName;
	[SerializeField, SpineAnimation] private string idleAnimationName;
	[SerializeField, SpineAnimation] private string goOutAnimationName;
	[SerializeField, SpineAnimation] private string pointingAnimationName;

	[SerializeField] private tk2dUIItem gemsButton;
	[SerializeField] private tk2dTextMesh gemsButtonLabel;
	[SerializeField] private tk2dUIItem freeDoubleButton;

	/// <summary>
	/// Set from ProposalManager on each Show and read by the click handlers when coins are granted.
	/// </summary>
	private float currentReward;
	private bool isPopupShowing = false;
	private StatisticsManager cachedStatisticsManager;
	private StatisticsManager CachedStatisticsManager
	{
		get
		{
			if (cachedStatisticsManager == null)
			{
				cachedStatisticsManager = StatisticsManager.Instance;
			}
			return cachedStatisticsManager;
		}
	}

	[SerializeField] private float scaleDelay = 3;

	/// <summary>
	/// Cleared and reused on each Show to build the localized "you earned" text.
	/// </summary>
	private StringBuilder stringBuilder = new StringBuilder();

	/// <summary>
	/// Holds the particles spawned in Show so Hide can destroy them; cleared at the start of each
	/// Show.
	/// </summary>
	private List<ParticleSystemHandler> particles = new List<ParticleSystemHandler>();

	protected override void OnEnable()
	{
		base.OnEnable();
		doubleButton.OnClick += DoubleButton_OnClick;
		okButton.OnClick += OkButton_OnClick;
		gemsButton.OnClick += GemsButton_OnClick;
		freeDoubleButton.OnClick += FreeDoubleButton_OnClick;

		LLApplicationStateRegister.OnApplicationEnteredBackground += LLApplicationStateRegister_OnApplicationEnteredBackground;
	}

	protected override void OnDisable()
	{
		doubleButton.OnClick -= DoubleButton_OnClick;
		okButton.OnClick -= OkButton_OnClick;
		gemsButton.OnClick -= GemsButton_OnClick;
		freeDoubleButton.OnClick -= FreeDoubleButton_OnClick;

		LLApplicationStateRegister.OnApplicationEnteredBackground -= LLApplicationStateRegister_OnApplicationEnteredBackground;
		base.OnDisable();
	}

	public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		particles.Clear();
		for (int i = 0; i < effectTransforms.Count; i++)
		{
			ParticleSystemHandler particle = ParticleSystemManager.Instance.CreateSystem("FX_Popup_reward_shine_icon",
				true, Vector3.zero, default(Quaternion), effectTransforms[i], TransformMode.Local);
			particle.Play();
			particles.Add(particle);
		}

		SubscriptionManager subscriptionManager = SubscriptionManager.Instance;
		scaleButtonControl.HideImmediately();
		// Equivalent to "not (subscribed and first free reward available)": the delayed control
		// appears for non-subscribers and for subscribers without the free reward, and stays
		// hidden when the free double button is offered.
		if ((subscriptionManager.IsSubscriptionActive && !CachedStatisticsManager.IsFirstFoolishRewardAvailable) || !subscriptionManager.IsSubscriptionActive)
		{
			// Waits in unscaled real-time seconds, so the default 3-second delay elapses even if
			// the time scale is 0.
			StartCoroutine(ShowButtonAfterDelay(scaleDelay));
		}

		catAnimation.Skeleton.FlipX = true;
		catAnimation.State.SetAnimation(0, appearAnimationName, false);
		// The looping pointing clip is queued behind the one-shot appear clip with zero extra
		// delay.
		catAnimation.State.AddAnimation(0, pointingAnimationName, true, 0);

		isPopupShowing = true;

		currentReward = ProposalManager.Instance.RewardValue;

		string currentRewardString = StuffUtility.GetShortNumber(currentReward, "F2");

		rewardLabel.text = currentRewardString;
		rewardLabelShadow.text = currentRewardString;

		StuffUtility.Clear(stringBuilder);
		stringBuilder.Append(LocalisationManager.LocalizedStringOrSource("ui.reward.popup.you.earned"));
		// The template's %tag_number% placeholder gets the same short-format text as the big
		// label, so both show the same figure.
		stringBuilder.Replace("%tag_number%", currentRewardString);

		rewardSecondLabel.text = stringBuilder.ToString();
		gemsButtonLabel.text = string.Format("{0} {1}",
			LocalisationManager.Instance.GetTextByKey(GEMS_BUTTON_LABEL),
			subscriptionManager.GemsPriceInsteadOfVideoString);

		// Exactly one of these three is active: gems for subscribers without the free reward, free
		// double for subscribers with it, the ad button for non-subscribers.
		gemsButton.gameObject.SetActive(subscriptionManager.IsSubscriptionActive && !CachedStatisticsManager.IsFirstFoolishRewardAvailable);
		freeDoubleButton.gameObject.SetActive(subscriptionManager.IsSubscriptionActive && CachedStatisticsManager.IsFirstFoolishRewardAvailable);
		doubleButton.gameObject.SetActive(!subscriptionManager.IsSubscriptionActive);

		base.Show(onFinished, immediately, delay, callInvokes);
	}

	public override void Hide(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		for (int i = 0; i < particles.Count; i++)
		{
			ParticleSystemHandler particle = particles[i];
			if (particle != null)
			{
				// Destroyed rather than stopped, since Show creates fresh systems every time.
				Destroy(particle.gameObject);
			}
		}
		isPopupShowing = false;
		base.Hide(onFinished, immediately, delay, callInvokes);
	}

	public void Initialize(float reward)
	{

	}

	private IEnumerator ShowButtonAfterDelay(float delay)
	{
		yield return new WaitForSecondsRealtime(delay);
		scaleButtonControl.Show();
	}

	private void OkButton_OnClick()
	{
		StatisticsManager.Instance.Coins += currentReward;
		Hide();
		NotificationManager.Instance.QueryNotification();
		// Takes today's date at 09:45:02 and adds one day, so a click at 23:50 on Monday schedules
		// Tuesday 09:45:02 local time.
		DateTime timeToRemind = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 45, 2) + TimeSpan.FromDays(1);
		NotificationManager.Instance.RegisterNotification(NotificationManager.RidesNotificationType.Reward, timeToRemind, 30);
		catAnimation.State.SetAnimation(0, goOutAnimationName, false);
		StatisticsManager.Instance.SendAnalytics("return_doubleReputation_skip");
	}

	private void DoubleButton_OnClick()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Hide();
			catAnimation.State.SetAnimation(0, goOutAnimationName, false);
			GUIManager.ShowMessagePopup(MessagePopup.MessageType.NoInternet);
			// Offline nothing is granted; the popup is hidden and requested again behind the
			// no-internet message.
			GUIManager.ShowPopup(PopupType.Reward);
		}
		else
		{
			LLVibrationManager.PlayVibration(VibrationType.NotificationSuccess);
			AudioManager.Instance.PlayAudioWithKey("claim");

			if (AdvertisingManager.Instance.IsVideoAvailable(string.Empty))
			{
				// Coins are doubled, the popup hidden and the reminder scheduled only when the
				// callback reports true; otherwise nothing is granted.
				AdvertisingManager.Instance.ShowVideo(string.Empty, result =>
				{
					if (result)
					{
						CachedStatisticsManager.Coins += currentReward * 2;
						Hide();
						NotificationManager.Instance.QueryNotification();
						DateTime timeToRemind = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
							DateTime.Now.Day, 9, 45, 2) + TimeSpan.FromDays(1);
						NotificationManager.Instance.RegisterNotification(NotificationManager.RidesNotificationType.Reward,
							timeToRemind, 30);
						StatisticsManager.Instance.SendAnalytics("return_doubleReputation_get");
					}
				});
			}
			else
			{
				// With no video available all popups are cleared and this one is requested again
				// behind the no-video message.
				GUIManager.ClearPopups();
				GUIManager.ShowMessagePopup(MessagePopup.MessageType.NoVideo);
				GUIManager.ShowPopup(PopupType.Reward);
			}

			// Runs right after the ad request in the online branch, whatever the video outcome.
			catAnimation.State.SetAnimation(0, goOutAnimationName, false);
		}
	}

	private void LLApplicationStateRegister_OnApplicationEnteredBackground(bool isEnteredBackground)
	{
		if (isEnteredBackground && isPopupShowing)
		{
		}
	}

	private void GemsButton_OnClick()
	{
		// Example: a price of 10 with 25 gems leaves 15 gems and adds twice the reward; with 9
		// gems nothing is spent and the mini shop opens instead.
		if (StatisticsManager.Instance.Gems >= SubscriptionManager.Instance.GemsPriceInsteadOfVideo)
		{
			StatisticsManager.Instance.Gems -= SubscriptionManager.Instance.GemsPriceInsteadOfVideo;
			LLVibrationManager.PlayVibration(VibrationType.NotificationSuccess);
			AudioManager.Instance.PlayAudioWithKey("claim");
			CachedStatisticsManager.Coins += currentReward * 2;
			Hide();
			NotificationManager.Instance.QueryNotification();
			DateTime timeToRemind = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 45, 2) + TimeSpan.FromDays(1);
			NotificationManager.Instance.RegisterNotification(NotificationManager.RidesNotificationType.Reward,
				timeToRemind, 30);
			catAnimation.State.SetAnimation(0, goOutAnimationName, false);
			StatisticsManager.Instance.SendAnalytics("return_doubleReputation_get_gems");
		}
		else
		{
			// Records this popup as the previous one before hiding it and opening the mini shop.
			GUIPopupManager.Instance.PreviousPopup = TypePopup;
			Hide();
			GUIManager.ShowPopup(PopupType.MiniShop);
		}
	}

	private void FreeDoubleButton_OnClick()
	{
		LLVibrationManager.PlayVibration(VibrationType.NotificationSuccess);
		AudioManager.Instance.PlayAudioWithKey("claim");
		// The subscriber's free double pays twice the reward directly, with no ad or gem cost.
		CachedStatisticsManager.Coins += currentReward * 2;
		Hide();
		NotificationManager.Instance.QueryNotification();
		DateTime timeToRemind = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
			DateTime.Now.Day, 9, 45, 2) + TimeSpan.FromDays(1);
		NotificationManager.Instance.RegisterNotification(NotificationManager.RidesNotificationType.Reward,
			timeToRemind, 30);
		catAnimation.State.SetAnimation(0, goOutAnimationName, false);
	}
}
