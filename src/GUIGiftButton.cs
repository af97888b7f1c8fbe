/*
 * Shows and hides a gift pickup button in response to proposal gift events, playing a looping
 * Spine idle animation and a particle effect while it is visible. OnEnable subscribes to the
 * button click and to the appear and disappear events, which lead to Show and Hide. Initialize
 * starts the button disabled and hidden. A click disables the button, raises the static OnClick
 * with the current gift type, records statistics and then hides the button. The button accepts
 * clicks only after the show transition finishes.
 */
using System;
using Spine;
using UnityEngine;

using Spine.Unity;


/// <summary>
/// Gui gift button.
/// </summary>
public class GUIGiftButton : MonoBehaviour
{
    #region Events

    /// <summary>
    /// Occurs when a GUI gift button is clicked.
    /// </summary>
    public static event Action<GiftType> OnClick;

    #endregion


    #region Fields

    /// <summary>
    /// Set by Show and reported on click; appear events for any other type are ignored.
    /// </summary>
    [SerializeField] private GiftType giftType = GiftType.NONE;

    [SerializeField] private SkeletonAnimation skeletonAnimation = null;
    [SerializeField][SpineAnimation("skeletonAnimation")] private string idleAnimation = string.Empty;

    [SerializeField] private tk2dUIItem getGiftButton = null;
    [SerializeField] private GUIControl showControl = null;

    [SerializeField] private Transform effectTransform = null;

    #endregion


    #region Private variables

    private Spine.AnimationState cachedAnimationState = null;

    private ParticleSystemHandler particleSystemHandler = null;

    private StatisticsManager cachedStatisticsManager = null;

    #endregion


    #region Properties

    /// <summary>
    /// Reads the state from skeletonAnimation on first use and reuses it afterwards.
    /// </summary>
    private Spine.AnimationState CachedAnimationState
    {
        get
        {
            if (cachedAnimationState == null)
                cachedAnimationState = skeletonAnimation.State;

            return cachedAnimationState;
        }
    }

    private StatisticsManager CachedStatisticsManager
    {
        get
        {
            if (cachedStatisticsManager == null)
                cachedStatisticsManager = SingletonMonoBehaviour<StatisticsManager>.Instance;

            return cachedStatisticsManager;
        }
    }

    #endregion


    #region Overrided methods

    private void OnEnable()
    {
        getGiftButton.OnClick += GetGiftButton_OnClick;

        ProposalManager.OnGiftAppear += ProposalManager_OnGiftAppear;
        ProposalManager.OnGiftDisappear += ProposalManager_OnGiftDisappear;
    }

    private void OnDisable()
    {
        getGiftButton.OnClick -= GetGiftButton_OnClick;

        ProposalManager.OnGiftAppear -= ProposalManager_OnGiftAppear;
        ProposalManager.OnGiftDisappear -= ProposalManager_OnGiftDisappear;
    }

    #endregion


    public void Initialize()
    {
        getGiftButton.enabled = false;

        showControl.HideImmediately();
    }

    public void Show(GiftType type, bool immidiatly = false, Action onFinishCallback = null)
    {
        giftType = type;

        CachedAnimationState.SetAnimation(0, idleAnimation, true);

        if (particleSystemHandler == null)
        {
            // The effect is created only once, parented locally under effectTransform, and reused
            // by later calls to Show.
            particleSystemHandler = SingletonMonoBehaviour<ParticleSystemManager>.Instance.CreateSystem("FX_Proposals_gift_idle", true, Vector3.zero, Quaternion.identity, effectTransform, TransformMode.Local);

            SingletonMonoBehaviour<ParticleSystemManager>.Instance.SortSystem(particleSystemHandler, -10);
        }

        // A null handler skips the effect rather than throwing; reactivating it undoes the
        // deactivation done in Hide.
        if (particleSystemHandler != null)
        {
            particleSystemHandler.gameObject.SetActive(true);

            particleSystemHandler.Play(true);
        }

        // The button becomes clickable only when the show transition completes, just before the
        // caller's callback runs.
        showControl.Show(_ => { getGiftButton.enabled = true; onFinishCallback?.Invoke(); }, immidiatly, true);
    }

    public void Hide(bool immidiatly = false, Action onFinishCallback = null)
    {
        // already hiding or hidden
        if (!showControl.IsShown || showControl.IsAnimating)
            return;

        particleSystemHandler.Stop();
        particleSystemHandler.gameObject.SetActive(false);

        // Animation tracks are cleared and the button disabled only after the hide transition
        // finishes.
        showControl.Hide(_ => { CachedAnimationState.ClearTracks(); getGiftButton.enabled = false; onFinishCallback?.Invoke(); }, immidiatly, true);
    }

    #region On button clicked

    /// <summary>
    /// On get gift button clicked.
    /// </summary>
    private void GetGiftButton_OnClick()
    {
        // Disabled first so that further clicks during the hide cannot raise OnClick again.
        getGiftButton.enabled = false;

        if (OnClick != null)
            OnClick(giftType);

        // Marks the current gift as opened by copying its date into the opened date.
        CachedStatisticsManager.LastGiftOpenedDate = CachedStatisticsManager.LastGiftDate;
        CachedStatisticsManager.SendGiftAnalytics(giftType);

        Hide();
    }

    #endregion


    #region Proposal Manager

    private void ProposalManager_OnGiftAppear(GiftType type)
    {
        if (type == giftType)
            Show(type);
    }

    /// <summary>
    /// Hides whatever the gift type; the guard in Hide makes this do nothing while already hidden
    /// or animating.
    /// </summary>
    private void ProposalManager_OnGiftDisappear()
    {
        Hide();
    }

    #endregion
}
