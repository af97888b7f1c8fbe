/*
 * Runs one action booster's offer cycle: it picks how the player can get the booster right now
 * (free, earned, gems, video, rating, sharing or invite), runs a timer for that offer, and moves
 * to the next offer when that timer finishes. A serialized list of step-ordered entries is
 * filtered down to what the player can still use, and then consumed from its front. The position
 * in the cycle comes from the seconds between a stored sequence date and the current time, so the
 * offer shown follows clock time rather than time spent in the scene. Starting the booster
 * switches to the Timer state, then to Cooldown, after which the cycle resumes. Timers exist only
 * after the game-load event, and listeners hear of changes through the static booster events and
 * the per-instance OnTypeChange event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoosterChecker : MonoBehaviour
{
	/// <summary>
	/// Raised by StartBoosterInternal after boosterTimer has started, and only when BoosterManager
	/// returns a booster for this type.
	/// </summary>
	public static event Action<ActionBoosterType> OnBoosterStart;

	/// <summary>
	/// Raised by StartBooster() before any timer is stopped, so it fires even when
	/// StartBoosterInternal later finds no booster and returns.
	/// </summary>
	public static event Action<ActionBoosterType> OnBoosterPreStart;

	/// <summary>
	/// Raised when boosterTimer finishes, before the cooldown timer is started.
	/// </summary>
	public static event Action<ActionBoosterType> OnBoosterFinish;

	/// <summary>
	/// Raised when the cooldown timer finishes, just before the next offer is chosen.
	/// </summary>
	public static event Action<ActionBoosterType> OnBoosterEnable;

	/// <summary>
	/// Raised when boosterTimer finishes, after cooldownTimer.Start, so listeners see the cooldown
	/// already running.
	/// </summary>
	public static event Action<ActionBoosterType> OnBoosterDisable;

	/// <summary>
	/// Per-instance event carrying the newly chosen offer type; it is raised from ShowBooster and
	/// from the Free and Earned branches of GetNextBoosterCurrencyTupe.
	/// </summary>
	public event Action<BoosterCurrencyType> OnTypeChange;

	[SerializeField]
	private ActionBoosterType boosterType;

	/// <summary>
	/// Used as boosterTimer's initial length and as the Timer duration in GetDurationSec;
	/// StartBoosterInternal assigns the booster's SecDuration to MaxTime before each run.
	/// </summary>
	[SerializeField]
	private int boosterDurationSec;

	[SerializeField]
	private int rateUsDurationSec;

	[SerializeField]
	private int sharingDurationSec;

	[SerializeField]
	private int inviteDurationSec;

	/// <summary>
	/// Also returned by GetDurationSec for Earned entries.
	/// </summary>
	[SerializeField]
	private int videoDurationSec;

	[SerializeField]
	private int gemsDurationSec;

	[SerializeField]
	private float cooldownDurationSec;

	/// <summary>
	/// Compared with StatisticsManager.Gems and subtracted from it by both StartGemsBooster and
	/// GetGemsBooster.
	/// </summary>
	[SerializeField]
	private float gemsPrice;

	/// <summary>
	/// Template for the cycle; FillBoosterCurrency copies it into the working list and only changes
	/// that copy.
	/// </summary>
	[SerializeField]
	private List<BoosterCurrencyInfo> boosterCurrencyInfos = new List<BoosterCurrencyInfo>();

	/// <summary>
	/// Remaining entries of the current cycle, ordered by step, with the offer being shown at the
	/// front; it is refilled from the template only once it is empty.
	/// </summary>
	private List<BoosterCurrencyInfo> currentBoosterCurrencyInfos = new List<BoosterCurrencyInfo>();

	/// <summary>
	/// Selects which timer Update ticks and which handler GetBooster and StartBooster(callback)
	/// call; Timer and Cooldown are set outside the offer cycle while the booster runs or cools
	/// down.
	/// </summary>
	private BoosterCurrencyType currentBoosterCurrencyType;

	/// <summary>
	/// Maps each timed offer type, plus Timer for boosterTimer, to its timer; the cooldown timer is
	/// not in it, so stopping all cached timers leaves a running cooldown untouched, and Free and
	/// Earned have no entry.
	/// </summary>
	private Dictionary<BoosterCurrencyType, Timer> cachedTimers = new Dictionary<BoosterCurrencyType, Timer>(new BoosterCurrencyTypeComparer());

	private Timer boosterTimer;

	private Timer cooldownTimer;

	private Timer videoTimer;

	private Timer sharingTimer;

	private Timer gemsTimer;

	private Timer inviteTimer;

	private Timer rateUsTimer;

	public Timer BoosterTimer
	{
		get
		{
			return boosterTimer;
		}
	}

	public Timer CooldownTimer
	{
		get
		{
			return cooldownTimer;
		}
	}

	public ActionBoosterType BoosterType
	{
		get
		{
			return boosterType;
		}
	}

	public float GemsPrice
	{
		get
		{
			return gemsPrice;
		}
	}

	public BoosterCurrencyType CurrentBoosterCurrencyType
	{
		get
		{
			return currentBoosterCurrencyType;
		}
	}

	private void Awake()
	{
	}

	/// <summary>
	/// Subscribes to the static events that build the timers on game load and that drop offers the
	/// player can no longer use; OnDisable removes exactly these handlers.
	/// </summary>
	private void OnEnable()
	{
		GameManager.OnGameLoad += GameManager_OnGameLoad;
		StoreItem.OnOpenShopItem += StoreItem_OnOpenShopItem;
		RateMeManager.OnRate += RateMeManager_OnRate;
		InviteManager.OnInvite += InviteManager_OnInvite;
		SubscribeManager.OnSubscribe += SubscribeManager_OnSubscribe;
		RestoreProgressPopup.OnProgressRestored += RestoreProgressPopup_OnProgressRestored;
	}

	private void OnDisable()
	{
		GameManager.OnGameLoad -= GameManager_OnGameLoad;
		StoreItem.OnOpenShopItem -= StoreItem_OnOpenShopItem;
		RateMeManager.OnRate -= RateMeManager_OnRate;
		InviteManager.OnInvite -= InviteManager_OnInvite;
		SubscribeManager.OnSubscribe -= SubscribeManager_OnSubscribe;
		RestoreProgressPopup.OnProgressRestored -= RestoreProgressPopup_OnProgressRestored;
	}

	private void Update()
	{
		// The booster and cooldown timers use scaled deltaTime, and the booster timer also pauses
		// with the game, while offer timers use unscaled time so they keep running at time scale
		// zero; Free and Earned have no case, so nothing ticks for them.
		switch (currentBoosterCurrencyType)
		{
		case BoosterCurrencyType.Timer:
			if (!SingletonMonoBehaviour<GameManager>.Instance.IsGamePaused && boosterTimer != null)
			{
				boosterTimer.Update(Time.deltaTime);
			}
			break;
		case BoosterCurrencyType.Gems:
			gemsTimer.Update(Time.unscaledDeltaTime);
			break;
		case BoosterCurrencyType.Video:
			videoTimer.Update(Time.unscaledDeltaTime);
			break;
		case BoosterCurrencyType.Sharing:
			sharingTimer.Update(Time.unscaledDeltaTime);
			break;
		case BoosterCurrencyType.Invite:
			inviteTimer.Update(Time.unscaledDeltaTime);
			break;
		case BoosterCurrencyType.RateUs:
			rateUsTimer.Update(Time.unscaledDeltaTime);
			break;
		case BoosterCurrencyType.Cooldown:
			if (cooldownTimer != null)
			{
				cooldownTimer.Update(Time.deltaTime);
			}
			break;
		}
	}

	/// <summary>
	/// Starts the in-game effect only for Autotap and MoneyRain, announces PreStart, stops every
	/// offer timer so none can finish and advance the cycle while the booster runs, then hands over
	/// to StartBoosterInternal.
	/// </summary>
	public void StartBooster()
	{
		switch (boosterType)
		{
		case ActionBoosterType.Autotap:
			SingletonMonoBehaviour<ProposalManager>.Instance.StartAutotap();
			break;
		case ActionBoosterType.MoneyRain:
			SingletonMonoBehaviour<ProposalManager>.Instance.StartMoneyRain();
			break;
		}
		if (OnBoosterPreStart != null)
		{
			OnBoosterPreStart(boosterType);
		}
		foreach (Timer timer in cachedTimers.Values)
		{
			timer.Stop();
		}
		StartBoosterInternal();
	}

	/// <summary>
	/// Performs only the acquisition step for the shown offer, such as paying gems, watching a
	/// video, rating or inviting, and reports the outcome through the callback; it does not start
	/// the booster. In the Timer and Cooldown states no case matches and the callback is never
	/// called.
	/// </summary>
	public void GetBooster(Action<bool> callback)
	{
		switch (currentBoosterCurrencyType)
		{
		case BoosterCurrencyType.Gems:
			GetGemsBooster(callback);
			break;
		case BoosterCurrencyType.Earned:
			GetEarnedBooster(callback);
			break;
		case BoosterCurrencyType.Video:
			GetVideoBooster(callback);
			break;
		case BoosterCurrencyType.Invite:
			GetInviteBooster(callback);
			break;
		case BoosterCurrencyType.RateUs:
			GetRateUsBooster(callback);
			break;
		case BoosterCurrencyType.Sharing:
			GetSharingBooster(callback);
			break;
		case BoosterCurrencyType.Free:
			GetFreeBooster(callback);
			break;
		}
	}

	/// <summary>
	/// Acquire-and-start counterpart of GetBooster: Free, Gems, Video and Earned start the booster
	/// here, RateUs only checks connectivity, and Sharing and Invite open the social popup without
	/// calling the callback.
	/// </summary>
	public void StartBooster(Action<bool> callback)
	{
		switch (currentBoosterCurrencyType)
		{
		case BoosterCurrencyType.Free:
			StartFreeBooster(callback);
			break;
		case BoosterCurrencyType.RateUs:
			StartRateUsBooster(callback);
			break;
		case BoosterCurrencyType.Sharing:
			StartSharingBooster(callback);
			break;
		case BoosterCurrencyType.Gems:
			StartGemsBooster(callback);
			break;
		case BoosterCurrencyType.Invite:
			StartInviteBooster(callback);
			break;
		case BoosterCurrencyType.Earned:
			StartEarnedBooster(callback);
			break;
		case BoosterCurrencyType.Video:
			StartVideoBooster(callback);
			break;
		}
	}

	/// <summary>
	/// Free, Cooldown and any other type give 0, so in the cycle walk a zero-length entry is chosen
	/// as soon as the offset is not beyond the running total.
	/// </summary>
	private int GetDurationSec(BoosterCurrencyType type)
	{
		switch (type)
		{
		case BoosterCurrencyType.Timer:
			return boosterDurationSec;
		case BoosterCurrencyType.Gems:
			return gemsDurationSec;
		case BoosterCurrencyType.Video:
			return videoDurationSec;
		case BoosterCurrencyType.Sharing:
			return sharingDurationSec;
		case BoosterCurrencyType.Invite:
			return inviteDurationSec;
		case BoosterCurrencyType.Earned:
			return videoDurationSec;
		case BoosterCurrencyType.RateUs:
			return rateUsDurationSec;
		default:
			return 0;
		}
	}

	private void ShowBooster(BoosterCurrencyType type)
	{
		if (this.OnTypeChange != null)
		{
			this.OnTypeChange(type);
		}
	}

	private void CalculateCurrentBooster()
	{
		// The cycle is computed only while the working list is empty; while it holds the rest of
		// the cycle, its head is offered.
		if (currentBoosterCurrencyInfos.Count != 0)
		{
			currentBoosterCurrencyType = currentBoosterCurrencyInfos.Peek().type;
			cachedTimers[currentBoosterCurrencyType].Start();
			ShowBooster(currentBoosterCurrencyType);
			return;
		}
		// Only Video, RateUs, Sharing, Gems and Invite add to the cycle length. Example: entries
		// Video(30), Gems(60), Video(30) give 30×2 + 60 = 120 seconds.
		FillBoosterCurrency();
		int cycleDurationSec = GetSumBoostersDuration(currentBoosterCurrencyInfos, videoDurationSec, BoosterCurrencyType.Video);
		cycleDurationSec += GetSumBoostersDuration(currentBoosterCurrencyInfos, rateUsDurationSec, BoosterCurrencyType.RateUs);
		cycleDurationSec += GetSumBoostersDuration(currentBoosterCurrencyInfos, sharingDurationSec, BoosterCurrencyType.Sharing);
		cycleDurationSec += GetSumBoostersDuration(currentBoosterCurrencyInfos, gemsDurationSec, BoosterCurrencyType.Gems);
		cycleDurationSec += GetSumBoostersDuration(currentBoosterCurrencyInfos, inviteDurationSec, BoosterCurrencyType.Invite);
		DateTime lastBoosterCurrencySequenceDate = SingletonMonoBehaviour<StatisticsManager>.Instance.GetLastBoosterCurrencySequenceDate(boosterType);
		// When no sequence date is stored, or the free flag is set, Free is shown with no timer,
		// and the freshly filled list is kept for later.
		if (lastBoosterCurrencySequenceDate == CustomPlayerPrefs.DEFAULT_DATE || SingletonMonoBehaviour<StatisticsManager>.Instance.GetIsFreeBoosterAvailable(boosterType))
		{
			currentBoosterCurrencyType = BoosterCurrencyType.Free;
			ShowBooster(BoosterCurrencyType.Free);
			return;
		}
		int elapsedSec = (int)SingletonMonoBehaviour<StatisticsManager>.Instance.CurrentTime.Subtract(lastBoosterCurrencySequenceDate).TotalSeconds;
		// Wraps the elapsed seconds into the range [0, cycleDurationSec). With the 120-second
		// cycle above, 250 elapsed seconds give an offset of 10, and 340 give 100.
		int cycleOffsetSec = (int)Mathf.Repeat(elapsedSec, cycleDurationSec);
		int passedDurationSec = 0;
		currentBoosterCurrencyType = currentBoosterCurrencyInfos.FirstObject().type;
		int currentIndex = 0;
		int i = 0;
		// Walks the sorted entries, adding each entry's duration to the running total while the
		// offset exceeds that total plus the entry's duration. The entry the walk stops at gives
		// the current type and index. Null entries are skipped.
		for (int count = currentBoosterCurrencyInfos.Count; i < count; i++)
		{
			BoosterCurrencyInfo boosterCurrencyInfo = currentBoosterCurrencyInfos[i];
			if (boosterCurrencyInfo != null)
			{
				int durationSec = GetDurationSec(boosterCurrencyInfo.type);
				// The strict comparison keeps an offset that lands exactly on a boundary in the
				// earlier entry. Offset 100: Video 100>30, so total 30; Gems 100>90, so total 90;
				// Video 100>120 fails, so index 2. Offset 30 stays in the first Video.
				if (cycleOffsetSec > passedDurationSec + durationSec)
				{
					passedDurationSec += durationSec;
				}
				else
				{
					currentBoosterCurrencyType = boosterCurrencyInfo.type;
					currentIndex = i;
					break;
				}
			}
		}
		// Drops the entries already passed, so the chosen entry becomes the front that
		// GetNextBoosterCurrencyTupe later removes with RemoveAt(0).
		currentBoosterCurrencyInfos.RemoveRange(0, currentIndex);
		// Seconds already spent inside the chosen entry; for offset 100 above this is 100 - 90 =
		// 10, and the new timer is advanced by that amount.
		int time = cycleOffsetSec - passedDurationSec;
		Timer timer = null;
		if (cachedTimers.TryGetValue(currentBoosterCurrencyType, out timer))
		{
			timer.Start();
			timer.Update(time);
		}
		else
		{
			Debug.Log("ERROR±±±!!!");
		}
		ShowBooster(currentBoosterCurrencyType);
	}

	/// <summary>
	/// Number of entries of the given type times that type's length; two Video entries at 30
	/// seconds give 60.
	/// </summary>
	private int GetSumBoostersDuration(List<BoosterCurrencyInfo> boosters, int durationSec, BoosterCurrencyType type)
	{
		int count = boosters.FindAll((BoosterCurrencyInfo curInfo) => curInfo.type == type).Count;
		return count * durationSec;
	}

	/// <summary>
	/// Refills only an empty list. It copies the template, removes every type the player cannot use
	/// right now (Video under no-ads, RateUs when rating is unavailable, Free when its flag is
	/// cleared, Invite once the invite quota is reached, Sharing when subscribed), then sorts by
	/// ascending step. List.Sort is not stable, so entries with equal steps have no fixed order.
	/// </summary>
	private void FillBoosterCurrency()
	{
		if (currentBoosterCurrencyInfos.Count != 0)
		{
			return;
		}
		currentBoosterCurrencyInfos.AddRange(boosterCurrencyInfos);
		if (SingletonMonoBehaviour<StatisticsManager>.Instance.IsNoADSEnable)
		{
			currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.Video);
		}
		if (!SingletonMonoBehaviour<RateMeManager>.Instance.IsRateItunesAvailable)
		{
			currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.RateUs);
		}
		if (!SingletonMonoBehaviour<StatisticsManager>.Instance.GetIsFreeBoosterAvailable(boosterType))
		{
			currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.Free);
		}
		if (SingletonMonoBehaviour<StatisticsManager>.Instance.InvitesCount >= SingletonMonoBehaviour<InviteManager>.Instance.TotalInvitesCount)
		{
			currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.Invite);
		}
		if (SingletonMonoBehaviour<SubscribeManager>.Instance.IsUserSubscribe)
		{
			currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.Sharing);
		}
		currentBoosterCurrencyInfos.Sort((BoosterCurrencyInfo x, BoosterCurrencyInfo y) => x.step.CompareTo(y.step));
	}

	private void GetNextBoosterCurrencyTupe()
	{
		// Picks Free when no sequence date is stored or the free flag is set, Earned while earned
		// boosters are held, and otherwise the next paid offer of the cycle (the one whose time ran
		// out leaves it).
		DateTime lastBoosterCurrencySequenceDate = SingletonMonoBehaviour<StatisticsManager>.Instance.GetLastBoosterCurrencySequenceDate(boosterType);
		if (lastBoosterCurrencySequenceDate == CustomPlayerPrefs.DEFAULT_DATE || SingletonMonoBehaviour<StatisticsManager>.Instance.GetIsFreeBoosterAvailable(boosterType))
		{
			currentBoosterCurrencyType = BoosterCurrencyType.Free;
		}
		else if (SingletonMonoBehaviour<StatisticsManager>.Instance.GetBoosterCount(boosterType) > 0)
		{
			currentBoosterCurrencyType = BoosterCurrencyType.Earned;
		}
		else
		{
			Timer offerTimer;
			// Only an offer whose own timer finished is dropped from the front. After a cooldown
			// the current type is Cooldown, which has no cached timer, so nothing is removed and
			// the front entry's timer starts again from zero.
			if (cachedTimers.TryGetValue(currentBoosterCurrencyType, out offerTimer) && offerTimer.IsFinished && currentBoosterCurrencyInfos.Count > 0)
			{
				currentBoosterCurrencyInfos.RemoveAt(0);
			}
			// CalculateCurrentBooster tells the listeners itself.
			CalculateCurrentBooster();
			return;
		}
		// Only the Free and Earned choices reach this point; no timer is started for them.
		if (this.OnTypeChange != null)
		{
			this.OnTypeChange(currentBoosterCurrencyType);
		}
	}

	/// <summary>
	/// Each offer timer's finish handler only advances the cycle; GetNextBoosterCurrencyTupe
	/// removes the front entry because this timer reports IsFinished.
	/// </summary>
	private void RateUsTimer_OnFinished(Timer timer)
	{
		GetNextBoosterCurrencyTupe();
	}

	private void InviteTimer_OnFinished(Timer timer)
	{
		GetNextBoosterCurrencyTupe();
	}

	private void GemsTimer_OnFinished(Timer timer)
	{
		GetNextBoosterCurrencyTupe();
	}

	/// <summary>
	/// Ordering matters: Finish is raised, the cooldown starts, Disable is raised, and the type is
	/// set to Cooldown last, so from the next frame Update ticks the cooldown timer instead of the
	/// finished booster timer.
	/// </summary>
	private void BoosterTimer_OnFinished(Timer timer)
	{
		if (OnBoosterFinish != null)
		{
			OnBoosterFinish(boosterType);
		}
		cooldownTimer.Start();
		if (OnBoosterDisable != null)
		{
			OnBoosterDisable(boosterType);
		}
		currentBoosterCurrencyType = BoosterCurrencyType.Cooldown;
	}

	/// <summary>
	/// Enable is raised before the next offer is chosen, so listeners see the booster usable again
	/// before OnTypeChange reports the new offer.
	/// </summary>
	private void CooldownTimer_OnFinished(Timer timer)
	{
		if (OnBoosterEnable != null)
		{
			OnBoosterEnable(boosterType);
		}
		GetNextBoosterCurrencyTupe();
	}

	private void SharingTimer_OnFinished(Timer timer)
	{
		GetNextBoosterCurrencyTupe();
	}

	private void VideoTimer_OnFinished(Timer timer)
	{
		GetNextBoosterCurrencyTupe();
	}

	/// <summary>
	/// Builds all timers, wires their finish handlers, registers the offer timers and boosterTimer
	/// in cachedTimers, and seeds any stored dates that still hold the default with the current
	/// time. Because the sequence date is seeded before GetNextBoosterCurrencyTupe runs, a first
	/// load offers Free only through the free flag, and cycle time counts from this moment.
	/// </summary>
	private void GameManager_OnGameLoad()
	{
		videoTimer = new Timer(videoDurationSec, false);
		sharingTimer = new Timer(sharingDurationSec, false);
		gemsTimer = new Timer(gemsDurationSec, false);
		inviteTimer = new Timer(inviteDurationSec, false);
		rateUsTimer = new Timer(rateUsDurationSec, false);
		boosterTimer = new Timer(boosterDurationSec, false);
		cooldownTimer = new Timer(cooldownDurationSec, false);
		boosterTimer.OnFinished += BoosterTimer_OnFinished;
		cooldownTimer.OnFinished += CooldownTimer_OnFinished;
		videoTimer.OnFinished += VideoTimer_OnFinished;
		sharingTimer.OnFinished += SharingTimer_OnFinished;
		gemsTimer.OnFinished += GemsTimer_OnFinished;
		inviteTimer.OnFinished += InviteTimer_OnFinished;
		rateUsTimer.OnFinished += RateUsTimer_OnFinished;
		cachedTimers.Add(BoosterCurrencyType.Video, videoTimer);
		cachedTimers.Add(BoosterCurrencyType.Sharing, sharingTimer);
		cachedTimers.Add(BoosterCurrencyType.Timer, boosterTimer);
		cachedTimers.Add(BoosterCurrencyType.Gems, gemsTimer);
		cachedTimers.Add(BoosterCurrencyType.Invite, inviteTimer);
		cachedTimers.Add(BoosterCurrencyType.RateUs, rateUsTimer);
		if (SingletonMonoBehaviour<StatisticsManager>.Instance.LastBoosterDate == CustomPlayerPrefs.DEFAULT_DATE)
		{
			SingletonMonoBehaviour<StatisticsManager>.Instance.LastBoosterDate = SingletonMonoBehaviour<StatisticsManager>.Instance.CurrentTime;
		}
		if (SingletonMonoBehaviour<StatisticsManager>.Instance.GetLastBoosterCurrencySequenceDate(boosterType) == CustomPlayerPrefs.DEFAULT_DATE)
		{
			SingletonMonoBehaviour<StatisticsManager>.Instance.SetLastBoosterCurrencySequenceDate(boosterType, SingletonMonoBehaviour<StatisticsManager>.Instance.CurrentTime);
		}
		GetNextBoosterCurrencyTupe();
	}

	/// <summary>
	/// Returns without starting anything when BoosterManager has no booster for this type, after
	/// PreStart has already been raised.
	/// </summary>
	private void StartBoosterInternal()
	{
		Booster booster = SingletonMonoBehaviour<BoosterManager>.Instance.GetBooster(boosterType);
		if (!(booster != null))
		{
			return;
		}
		foreach (Timer timer in cachedTimers.Values)
		{
			timer.Stop();
		}
		float secDuration = booster.SecDuration;
		boosterTimer.MaxTime = secDuration;
		boosterTimer.Start();
		currentBoosterCurrencyType = BoosterCurrencyType.Timer;
		if (OnBoosterStart != null)
		{
			OnBoosterStart(boosterType);
		}
	}

	/// <summary>
	/// Clearing the free flag keeps Free out of later refills and makes GetNextBoosterCurrencyTupe
	/// stop choosing it; the Free entries still in the working list are removed right away.
	/// </summary>
	private void StartFreeBooster(Action<bool> callback)
	{
		StartBooster();
		SingletonMonoBehaviour<StatisticsManager>.Instance.SetIsFreeBoosterAvailable(boosterType, false);
		if (!SingletonMonoBehaviour<StatisticsManager>.Instance.GetIsFreeBoosterAvailable(boosterType))
		{
			currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.Free);
		}
		if (callback != null)
		{
			callback(true);
		}
	}

	/// <summary>
	/// Only checks connectivity; the rating request itself is made in GetRateUsBooster.
	/// </summary>
	private void StartRateUsBooster(Action<bool> callback)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GUIManager.ShowMessagePopup(MessagePopup.MessageType.NoInternet);
			if (callback != null)
			{
				callback(false);
			}
		}
		else if (callback != null)
		{
			callback(true);
		}
	}

	/// <summary>
	/// Example: with 40 gems and a price of 50, nothing is deducted, the mini shop opens and the
	/// callback gets false. The analytics flag is false here and true on the video path.
	/// </summary>
	private void StartGemsBooster(Action<bool> callback)
	{
		if (SingletonMonoBehaviour<StatisticsManager>.Instance.Gems >= gemsPrice)
		{
			SingletonMonoBehaviour<StatisticsManager>.Instance.Gems -= gemsPrice;
			StartBooster();
			SingletonMonoBehaviour<StatisticsManager>.Instance.SendBoosterAnalytics(boosterType, false);
			if (callback != null)
			{
				callback(true);
			}
		}
		else
		{
			GUIManager.ShowPopup(PopupType.MiniShop);
			if (callback != null)
			{
				callback(false);
			}
		}
	}

	/// <summary>
	/// Sharing and Invite open the same social popup and are told apart only by the type passed to
	/// Initialize.
	/// </summary>
	private void StartSharingBooster(Action<bool> callback)
	{
		GUIManager.ShowPopup(PopupType.Social, null, delegate(GUIPopup obj)
		{
			(obj as SocialBoosterPopup).Initialize(boosterType, BoosterCurrencyType.Sharing);
		});
	}

	private void StartInviteBooster(Action<bool> callback)
	{
		GUIManager.ShowPopup(PopupType.Social, null, delegate(GUIPopup obj)
		{
			(obj as SocialBoosterPopup).Initialize(boosterType, BoosterCurrencyType.Invite);
		});
	}

	/// <summary>
	/// The booster starts only when the video reports success, but the callback receives the result
	/// in both cases.
	/// </summary>
	private void StartVideoBooster(Action<bool> callback)
	{
		SingletonMonoBehaviour<AdvertisingManager>.Instance.ShowVideo(string.Empty, delegate(bool result)
		{
			if (result)
			{
				StartBooster();
				SingletonMonoBehaviour<StatisticsManager>.Instance.SendBoosterAnalytics(boosterType, true);
			}
			if (callback != null)
			{
				callback(result);
			}
		});
	}

	/// <summary>
	/// Acts only when a callback is given and at least one earned booster is held; it reports
	/// success, spends one booster, then starts it. Otherwise nothing happens and the callback is
	/// not called.
	/// </summary>
	private void StartEarnedBooster(Action<bool> callback)
	{
		if (callback != null && SingletonMonoBehaviour<StatisticsManager>.Instance.GetBoosterCount(boosterType) > 0)
		{
			callback(true);
			SingletonMonoBehaviour<StatisticsManager>.Instance.ChangeBoosterCount(boosterType, -1);
			StartBooster();
		}
	}

	/// <summary>
	/// Free and Earned need no acquisition step, so GetBooster reports success at once.
	/// </summary>
	private void GetFreeBooster(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}

	/// <summary>
	/// Reports success right after the rating request is made, without waiting for any result from
	/// it.
	/// </summary>
	private void GetRateUsBooster(Action<bool> callback)
	{
		SingletonMonoBehaviour<RateMeManager>.Instance.RateItunes();
		if (callback != null)
		{
			callback(true);
		}
	}

	/// <summary>
	/// Deducts the price without starting the booster; the caller decides when to start it.
	/// </summary>
	private void GetGemsBooster(Action<bool> callback)
	{
		if (SingletonMonoBehaviour<StatisticsManager>.Instance.Gems >= gemsPrice)
		{
			SingletonMonoBehaviour<StatisticsManager>.Instance.Gems -= gemsPrice;
			if (callback != null)
			{
				callback(true);
			}
		}
		else if (callback != null)
		{
			callback(false);
		}
	}

	/// <summary>
	/// Sharing acquisition goes through the same InviteManager.InviteForBooster call as Invite, but
	/// only after a connectivity check that reports false when offline.
	/// </summary>
	private void GetSharingBooster(Action<bool> callback)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GUIManager.ShowMessagePopup(MessagePopup.MessageType.NoInternet);
			if (callback != null)
			{
				callback(false);
			}
		}
		else
		{
			SingletonMonoBehaviour<InviteManager>.Instance.InviteForBooster(delegate(bool result)
			{
				if (callback != null)
				{
					callback(result);
				}
			});
		}
	}

	/// <summary>
	/// The callback is passed through unchanged, so handling of a null callback rests with
	/// InviteManager.
	/// </summary>
	private void GetInviteBooster(Action<bool> callback)
	{
		SingletonMonoBehaviour<InviteManager>.Instance.InviteForBooster(callback);
	}

	/// <summary>
	/// On a successful video the current time is stored as LastVideoAutotap before the callback
	/// runs.
	/// </summary>
	private void GetVideoBooster(Action<bool> callback)
	{
		SingletonMonoBehaviour<AdvertisingManager>.Instance.ShowVideo(string.Empty, delegate(bool result)
		{
			if (result)
			{
				SingletonMonoBehaviour<StatisticsManager>.Instance.LastVideoAutotap = SingletonMonoBehaviour<StatisticsManager>.Instance.CurrentTime;
			}
			if (callback != null)
			{
				callback(result);
			}
		});
	}

	private void GetEarnedBooster(Action<bool> callback)
	{
		if (callback != null)
		{
			callback(true);
		}
	}

	/// <summary>
	/// Sharing entries are removed first, so if Sharing was shown, the recomputed cycle starts from
	/// whatever entry now leads the list.
	/// </summary>
	private void SubscribeManager_OnSubscribe()
	{
		currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.Sharing);
		if (currentBoosterCurrencyType == BoosterCurrencyType.Sharing)
		{
			GetNextBoosterCurrencyTupe();
		}
	}

	/// <summary>
	/// Invite entries are dropped only once the invite count reaches the quota; earlier invites
	/// leave the cycle unchanged.
	/// </summary>
	private void InviteManager_OnInvite()
	{
		if (SingletonMonoBehaviour<StatisticsManager>.Instance.InvitesCount >= SingletonMonoBehaviour<InviteManager>.Instance.TotalInvitesCount)
		{
			currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.Invite);
			if (currentBoosterCurrencyType == BoosterCurrencyType.Invite)
			{
				GetNextBoosterCurrencyTupe();
			}
		}
	}

	/// <summary>
	/// Same pattern as the subscribe handler, for RateUs entries.
	/// </summary>
	private void RateMeManager_OnRate()
	{
		currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.RateUs);
		if (currentBoosterCurrencyType == BoosterCurrencyType.RateUs)
		{
			GetNextBoosterCurrencyTupe();
		}
	}

	/// <summary>
	/// Reacts only when the shop item with ID noads is opened while the Video offer is shown.
	/// </summary>
	private void StoreItem_OnOpenShopItem(StoreItem storeItem)
	{
		if (storeItem.ShopItemID == "noads" && currentBoosterCurrencyType == BoosterCurrencyType.Video)
		{
			GetNextBoosterCurrencyTupe();
		}
	}

	private void RestoreProgressPopup_OnProgressRestored()
	{
		// The front entry is checked before filtering, because filtering can remove it and change
		// which entry leads; the offer is changed only when the one being shown has become
		// unavailable.
		bool isHeadUnavailable = false;
		if (currentBoosterCurrencyInfos.Count > 0)
		{
			BoosterCurrencyInfo boosterCurrencyInfo = currentBoosterCurrencyInfos.Peek();
			switch (boosterCurrencyInfo.type)
			{
			case BoosterCurrencyType.Free:
				isHeadUnavailable = !SingletonMonoBehaviour<StatisticsManager>.Instance.GetIsFreeBoosterAvailable(boosterType);
				break;
			case BoosterCurrencyType.Video:
				isHeadUnavailable = SingletonMonoBehaviour<StatisticsManager>.Instance.IsNoADSEnable;
				break;
			case BoosterCurrencyType.RateUs:
				isHeadUnavailable = !SingletonMonoBehaviour<RateMeManager>.Instance.IsRateItunesAvailable;
				break;
			case BoosterCurrencyType.Sharing:
				isHeadUnavailable = SingletonMonoBehaviour<SubscribeManager>.Instance.IsUserSubscribe;
				break;
			case BoosterCurrencyType.Invite:
				isHeadUnavailable = SingletonMonoBehaviour<StatisticsManager>.Instance.InvitesCount >= SingletonMonoBehaviour<InviteManager>.Instance.TotalInvitesCount;
				break;
			}
		}
		if (SingletonMonoBehaviour<StatisticsManager>.Instance.IsNoADSEnable)
		{
			currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.Video);
		}
		if (!SingletonMonoBehaviour<RateMeManager>.Instance.IsRateItunesAvailable)
		{
			currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.RateUs);
		}
		if (!SingletonMonoBehaviour<StatisticsManager>.Instance.GetIsFreeBoosterAvailable(boosterType))
		{
			currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.Free);
		}
		if (SingletonMonoBehaviour<StatisticsManager>.Instance.InvitesCount >= SingletonMonoBehaviour<InviteManager>.Instance.TotalInvitesCount)
		{
			currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.Invite);
		}
		if (SingletonMonoBehaviour<SubscribeManager>.Instance.IsUserSubscribe)
		{
			currentBoosterCurrencyInfos.RemoveAll((BoosterCurrencyInfo curInfo) => curInfo.type == BoosterCurrencyType.Sharing);
		}
		if (isHeadUnavailable)
		{
			GetNextBoosterCurrencyTupe();
		}
	}

    /// <summary>
    /// One step of the configured cycle; step is the sort key used by FillBoosterCurrency, and type
    /// is the offer shown during that step.
    /// </summary>
    [Serializable]
    public class BoosterCurrencyInfo
    {
        public int step;
        public BoosterCurrencyType type;
    }

    /// <summary>
    /// Used by cachedTimers; it compares enum values directly and hashes each one to its integer
    /// value.
    /// </summary>
    public class BoosterCurrencyTypeComparer : IEqualityComparer<BoosterCurrencyType>
    {
        public bool Equals(BoosterCurrencyType x, BoosterCurrencyType y)
        {
            return x == y;
        }

        public int GetHashCode(BoosterCurrencyType x)
        {
            return (int)x;
        }
    }
}
