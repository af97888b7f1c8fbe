/*
 * Drives a Spine finger-hint animation for the GUI. Callers show or hide it through a GUIControl,
 * pick a clip with PlayAnimation, and can stop it with StopAnimation. The skeleton is advanced
 * every frame with unscaled time, and handlers attached in OnEnable react to Spine track
 * callbacks. For Hold, a cut tap plays once and then a frozen tap loops. When the frozen clip
 * starts, a hold particle effect is attached under effectTapTransform. The effect is stopped and
 * destroyed when a clip other than the cut tap completes.
 */
using Spine.Unity;
using System;
using UnityEngine;

public class GUIFinger : MonoBehaviour
{
    public enum AnimationType
    {
        Tap,
        TapWithoutStrips,
        Swipe,
        Hold,
        TapDouble,
        Arrow
    }

    [SerializeField]
    private SkeletonAnimation fingerAnimation;

    [SerializeField]
    [SpineAnimation]
    private string tap;

    [SerializeField]
    [SpineAnimation]
    private string tapWithoutStrips;

    [SerializeField]
    [SpineAnimation]
    private string tapCut;

    [SerializeField]
    [SpineAnimation]
    private string tapFrozen;

    [SerializeField]
    [SpineAnimation]
    private string swipe;

    [SerializeField]
    [SpineAnimation]
    private string tapDouble;

    [SerializeField]
    [SpineAnimation]
    private string arrow;

    /// <summary>
    /// Name of the Spine event that CachedSwipeStartEvent resolves on first use.
    /// </summary>
    [SerializeField]
    [SpineEvent]
    private string swipeStart;

    [SerializeField]
    [ResourceLink]
    private AssetLink trail;

    [SerializeField]
    [ResourceLink]
    private AssetLink hold;

    [SerializeField]
    private Transform effectTapTransform;

    [SerializeField]
    private Transform effectSwipeTransform;

    [SerializeField]
    private GUIControl showControl;

    /// <summary>
    /// Hold effect instance. It is created only when the frozen tap starts and none exists yet, and
    /// it is cleared on a later Complete, so at most one exists at a time.
    /// </summary>
    private ParticleSystemHandler particleSystemHandler;
    private Transform cachedTransform;

    private Spine.EventData cachedSwipeStartEvent;
    private Spine.EventData CachedSwipeStartEvent
    {
        get
        {
            // A failed lookup leaves the field null, so the search is repeated on the next access.
            if (cachedSwipeStartEvent == null)
            {
                cachedSwipeStartEvent = fingerAnimation.Skeleton.Data.FindEvent(swipeStart);
            }
            return cachedSwipeStartEvent;
        }
    }

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    private bool isShowing;
    public bool IsShowing
    {
        get
        {
            return isShowing;
        }
    }

    private bool isHidding;
    public bool IsHidding
    {
        get
        {
            return isHidding;
        }
    }

    private void OnEnable()
    {
        // Handlers are attached here and removed in OnDisable, so re-enabling the object never
        // stacks duplicate subscriptions.
        fingerAnimation.State.Complete += FingerAnimation_State_Complete;
        fingerAnimation.State.Event += FingerAnimation_State_Event;
        fingerAnimation.State.Start += FingerAnimation_State_Start;
    }

    private void OnDisable()
    {
        fingerAnimation.State.Complete -= FingerAnimation_State_Complete;
        fingerAnimation.State.Event -= FingerAnimation_State_Event;
        fingerAnimation.State.Start -= FingerAnimation_State_Start;
    }

    private void Update()
    {
        // Unscaled time keeps the hint moving while Time.timeScale is zero, for example while the
        // game is paused.
        fingerAnimation.Update(Time.unscaledDeltaTime);
    }

    public void SetSortingLayer(int sortingLayerID, int order)
    {
        fingerAnimation.MeshRenderer.sortingLayerID = sortingLayerID;
        fingerAnimation.MeshRenderer.sortingOrder = order;
    }

    /// <summary>
    /// The flags change at once, before the transition finishes. The callback receives this finger
    /// rather than the GUIControl.
    /// </summary>
    public void Show(bool immediately = false, Action<GUIFinger> callback = null)
    {
        isHidding = false;
        isShowing = true;
        showControl.Show(delegate (GUIControl obj)
        {
            if (callback != null)
            {
                callback(this);
            }
        }, immediately, true);
    }

    public void Hide(bool immediately = false, Action<GUIFinger> callback = null)
    {
        isShowing = false;
        isHidding = true;
        showControl.Hide(delegate (GUIControl obj)
        {
            if (callback != null)
            {
                callback(this);
            }
        }, immediately, true);
    }

    public void StopAnimation()
    {
        fingerAnimation.State.ClearTracks();
    }

    public void PlayAnimation(AnimationType animation)
    {
        // Clearing first drops any queued clip, such as a pending frozen tap from an earlier Hold,
        // so only the chosen clip plays.
        fingerAnimation.State.ClearTracks();
        switch (animation)
        {
            case AnimationType.Tap:
                fingerAnimation.State.SetAnimation(0, tap, true);
                break;
            case AnimationType.Swipe:
                fingerAnimation.State.SetAnimation(0, swipe, true);
                break;
            case AnimationType.TapWithoutStrips:
                fingerAnimation.State.SetAnimation(0, tapWithoutStrips, true);
                break;
            case AnimationType.Hold:
                {
                    // The cut tap plays once, then the frozen tap is queued to loop on the same
                    // track, using the delay read from the first entry.
                    Spine.TrackEntry trackEntryRoot = fingerAnimation.State.SetAnimation(0, tapCut, false);
                    fingerAnimation.State.AddAnimation(0, tapFrozen, true, trackEntryRoot.Delay);
                }
                break;
            case AnimationType.TapDouble:
                fingerAnimation.State.SetAnimation(0, tapDouble, true);
                break;
            case AnimationType.Arrow:
                fingerAnimation.State.SetAnimation(0, arrow, true);
                break;
        }
        //Making sure there's no delay
        fingerAnimation.State.Update(1);
    }

    private void FingerAnimation_State_Start(Spine.TrackEntry trackEntry)
    {
        // The match is by animation name. The null check stops a second effect from being created
        // if the frozen clip starts again.
        if (trackEntry.Animation.Name == tapFrozen)
        {
            if (particleSystemHandler == null)
            {
                particleSystemHandler = ParticleSystemManager.CreateSystem(hold);
                if (particleSystemHandler != null)
                {
                    particleSystemHandler.CachedTransform.SetParent(effectTapTransform);
                    particleSystemHandler.CachedTransform.localPosition = Vector3.zero;
                    particleSystemHandler.Play(true);
                }
            }
        }
    }

    private void FingerAnimation_State_Complete(Spine.TrackEntry trackEntry)
    {
        // Completion of the cut tap is skipped because the frozen tap follows it. Any other
        // completing clip ends the hold effect.
        if (particleSystemHandler != null && trackEntry.Animation.name != tapCut)
        {
            particleSystemHandler.Stop();
            // The GameObject is destroyed and the field is cleared, so the next Hold creates a
            // fresh effect.
            GameObject.Destroy(particleSystemHandler.gameObject);
            particleSystemHandler = null;
        }
    }

    private void FingerAnimation_State_Event(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        // Compares by name against the event data that is looked up once and cached.
        if (e.Data.name == CachedSwipeStartEvent.Name)
        {
        }
    }
}
