/*
 * A tappable chest that, depending on its type, asks the player to watch an ad video, subscribe,
 * send an invite or rate, and plays its opening animation once that succeeds. TryOpen starts the
 * request. The ad callback and the popup result events lead into SendClaimRewardEvent, and the end
 * of the open animation raises OnClaimReward. Despawn plays a closing animation whose completion
 * runs the callback and destroys the object. isLifetimeUpdateAvailable is cleared while a request
 * is pending and set again when the request can no longer complete.
 */
using System;
using UnityEngine;
using Spine.Unity;
using Spine;

public class GiftChest : MonoBehaviour
{
    /// <summary>
    /// Starts with an empty handler so it can be raised even with no subscribers.
    /// </summary>
    public static event Action<GiftChestType> OnClaimReward = delegate { };

    [SerializeField]
    private BoxCollider2D mainCollider;
    [SerializeField]
    private SkeletonAnimation chestAnimation;
    [SerializeField]
    [SpineAnimation]
    private string spawnAnimationName;
    [SerializeField]
    [SpineAnimation]
    private string despawnOpenedAnimationName;
    [SerializeField]
    [SpineAnimation]
    private string despawnClosedAnimationName;
    [SerializeField]
    [SpineAnimation]
    private string openAnimationName;
    [SerializeField]
    [SpineAnimation]
    private string idleAnimationName;
    [SerializeField]
    [SpineEvent]
    private string openEventName;
    [SerializeField]
    private Transform gemsEffectParentTransform;

    private GiftChestType chestType;
    private Action<GiftChest> despawnCallback;
    private EventData cachedOpenEvent;
    /// <summary>
    /// Decides which despawn animation plays.
    /// </summary>
    private bool isChestOpened = false;
    private bool isLifetimeUpdateAvailable = true;

    public Collider2D MainCollider
    {
        get
        {
            return mainCollider;
        }
    }

    public bool IsLifetimeUpdateAvailable
    {
        get
        {
            return isLifetimeUpdateAvailable;
        }
    }

    /// <summary>
    /// Looks up the Spine event data by name on first use and keeps it for comparisons in the event
    /// handler.
    /// </summary>
    private EventData CachedOpenEvent
    {
        get
        {
            if (cachedOpenEvent == null)
            {
                cachedOpenEvent = chestAnimation.Skeleton.Data.FindEvent(openEventName);
            }
            
            return cachedOpenEvent;
        }
    }

    /// <summary>
    /// Runs once per instance; running it again would scale the collider twice.
    /// </summary>
    private void Awake()
    {
        mainCollider.size *= GameManager.RetinaMultiplier;
        mainCollider.offset *= GameManager.RetinaMultiplier;
    }

    /// <summary>
    /// The popup events are static, so every enabled chest reacts to them, not only the one that
    /// opened the popup. Unsubscribing in OnDisable stops disabled or destroyed chests from being
    /// called.
    /// </summary>
    private void OnEnable()
    {
        chestAnimation.State.Complete += ChestAnimation_State_Complete;
        chestAnimation.State.Event += ChestAnimation_State_Event;
        InvitePopup.OnInviteSend += InvitePopup_OnInviteSend;
        SubscribePopup.OnSubscribe += SubscribePopup_OnSubscribe;
        RateUsPopup.OnRate += RateUsPopup_OnRate;
        GUIPopup.OnHide += GUIPopup_OnHide;
        FreeGemsPopup.OnClaim += FreeGemsPopup_OnClaim;
		BeforeBossProposalPopup.OnChestPopupClaimed += BeforeBossProposalPopup_OnChestPopupClaimed;
    }

    private void OnDisable()
    {
        chestAnimation.State.Complete -= ChestAnimation_State_Complete;
        chestAnimation.State.Event -= ChestAnimation_State_Event;
        InvitePopup.OnInviteSend -= InvitePopup_OnInviteSend;
        SubscribePopup.OnSubscribe -= SubscribePopup_OnSubscribe;
        RateUsPopup.OnRate -= RateUsPopup_OnRate;
        GUIPopup.OnHide -= GUIPopup_OnHide;
        FreeGemsPopup.OnClaim -= FreeGemsPopup_OnClaim;
		BeforeBossProposalPopup.OnChestPopupClaimed -= BeforeBossProposalPopup_OnChestPopupClaimed;
    }

    public void Spawn(GiftChestType currentType)
    {
        chestType = currentType;

        // The looping idle animation is queued to follow the one-shot spawn animation, and the
        // direct Update call applies the new animation straight away.
        chestAnimation.State.SetAnimation(0, spawnAnimationName, false);
        chestAnimation.State.AddAnimation(0, idleAnimationName, true, 0);
		
        chestAnimation.Update();
    }

    /// <summary>
    /// Disabling the collider and lifetime updates stops taps and timing during the exit animation;
    /// the callback runs only when that animation completes.
    /// </summary>
    public void Despawn(Action<GiftChest> callback = null)
    {
        despawnCallback = callback;
        mainCollider.enabled = false;
        isLifetimeUpdateAvailable = false;

        string currentAnimation = isChestOpened? despawnOpenedAnimationName:despawnClosedAnimationName;
        chestAnimation.State.SetAnimation(0, currentAnimation, false);
    }

    public void TryOpen()
    {       
        isLifetimeUpdateAvailable = false;

        // Ad chests: a player without a subscription watches a video, and the chest opens only on
        // success; with no connection the lifetime flag is set again at once. Subscribers get the
        // BeforeBossProposal popup instead, which opens the chest through its claim event. Other
        // chest types open their popup and wait for its result event.
        if (chestType == GiftChestType.Ad)
        {
            if (!SingletonMonoBehaviour<SubscriptionManager>.Instance.IsSubscriptionActive)
			{
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					isLifetimeUpdateAvailable = true;
				}

				SingletonMonoBehaviour<AdvertisingManager>.Instance.ShowVideo(string.Empty, result =>
                {
                    // Unity's null check, because the chest may have been destroyed while the
                    // video was playing.
                    if (this != null)
                    {
                        SendClaimRewardEvent(result);
						SingletonMonoBehaviour<StatisticsManager>.Instance.SendAnalytics("VIP_chest_get_gems");
                    }
                });
			}
			else
			{
				SingletonMonoBehaviour<GUIPopupManager>.Instance.ShowPopup(PopupType.BeforeBossProposal);
			}
        }
        else if (chestType == GiftChestType.Sharing)
        {
            GUIManager.ShowPopup(PopupType.Invite);
			SingletonMonoBehaviour<StatisticsManager>.Instance.SendAnalytics("VIP_chest_get_gems");
        }
        else if (chestType == GiftChestType.Subscribe)
        {
            GUIManager.ShowPopup(PopupType.Subscribe);
			SingletonMonoBehaviour<StatisticsManager>.Instance.SendAnalytics("VIP_chest_get_gems");
        }
        else if (chestType == GiftChestType.RateUs)
        {
            GUIManager.ShowPopup(PopupType.Rate);
			SingletonMonoBehaviour<StatisticsManager>.Instance.SendAnalytics("VIP_chest_get_gems");
        }
    }

    /// <summary>
    /// A failed result leaves the chest closed and still usable; success disables the collider so
    /// the chest can't be tapped again.
    /// </summary>
    private void SendClaimRewardEvent(bool result)
    {
        if (result)
        {
            isChestOpened = true;
            mainCollider.enabled = false;
            chestAnimation.State.SetAnimation(0, openAnimationName, false);
        }
    }

    /// <summary>
    /// Completion is matched by the current animation name: the open animation raises the reward,
    /// and either despawn animation ends the chest.
    /// </summary>
    private void ChestAnimation_State_Complete(TrackEntry trackEntry)
    {
        if (chestAnimation.AnimationName.Equals(openAnimationName))
        {
            OnClaimReward(chestType);
        }
        else if (chestAnimation.AnimationName.Equals(despawnOpenedAnimationName) || chestAnimation.AnimationName.Equals(despawnClosedAnimationName))
        {
			if (despawnCallback != null)
			{
				despawnCallback(this);
			}

			Destroy(gameObject);
        }
    }

    private void ChestAnimation_State_Event(TrackEntry trackEntry, Spine.Event e)
    {
        // The gem particles are tied to a named event inside the open animation, so they play
        // partway through it rather than at its start.
        if (e.Data == CachedOpenEvent)
        {
            SingletonMonoBehaviour<ParticleSystemManager>.Instance.PlaySystemOnce("FX_Chest_open_gems", gemsEffectParentTransform.position);
        }
    }
		
	private void FreeGemsPopup_OnClaim(bool result)
	{
	}

    private void InvitePopup_OnInviteSend(bool result)
    {
        SendClaimRewardEvent(result);
    }

    private void SubscribePopup_OnSubscribe(bool result)
    {
        // The subscribe result is applied after a delay of 2 through the Scheduler.
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
            {
                SendClaimRewardEvent(result);
            }, 2);
    }

    private void RateUsPopup_OnRate(bool result)
    {
        SendClaimRewardEvent(result);
    }

    /// <summary>
    /// Closing one of the three request popups lets the chest's lifetime run again.
    /// </summary>
    private void GUIPopup_OnHide(GUIPopup currentPopup)
    {
        if (currentPopup.TypePopup == PopupType.Subscribe || currentPopup.TypePopup == PopupType.Invite || currentPopup.TypePopup == PopupType.Rate)
        {
            isLifetimeUpdateAvailable = true;
        }
    }

	private void BeforeBossProposalPopup_OnChestPopupClaimed()
	{
		SendClaimRewardEvent(true);
	}
}
