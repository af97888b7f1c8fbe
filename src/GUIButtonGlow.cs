/*
 * Fades a tk2d sprite in step with a Spine glow animation. Each occurrence of the named Spine
 * event turns its integer into the sprite's alpha. When looping, each completed pass schedules the
 * next one after a random real-time delay. OnEnable hooks the Event and Complete callbacks and
 * OnDisable unhooks them, and both reset the glow to hidden. playOnAwake starts the cycle only on
 * the first enable.
 */
using System.Collections;
using Spine;
using Spine.Unity;
using Spine.Unity.AttachmentTools;
using UnityEngine;
using Animation = Spine.Animation;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;
using UnityRandom = UnityEngine.Random;

public class GUIButtonGlow : MonoBehaviour
{
  #region Variables
  [SerializeField]
  private SkeletonAnimation glowAnimation;
  [SpineAnimation(dataField: "glowAnimation")]
  [SerializeField]
  private string nameAnimationGlow;
  [SpineEvent(dataField: "glowAnimation")]
  [SerializeField]
  private string nameEventGlow;
  [SerializeField]
  protected tk2dBaseSprite spriteGlow;
  [SerializeField]
  private bool playLoop;

  private Animation cachedAnimationGlow;
  private EventData cachedEventGlow;

  private bool isPlaying;
  private bool isLooping;

  private float minInterval;
  private float maxInterval;

  [SerializeField]
  private float eventNormalValueAlpha = 100.0f;
  [SerializeField]
  private bool playOnAwake = true;
  [SerializeField]
  private float minDelayLoop = 1.5f;
  [SerializeField]
  private float maxDelayLoop = 2.0f;
  #endregion

  #region Properties
  public bool IsPlaying
  {
    get { return isPlaying; }
  }
  public bool IsLooping
  {
    get { return isLooping; }
  }

  /// <summary>
  /// Looked up by name on first use and kept; a null result is not kept, so the lookup repeats on
  /// the next access.
  /// </summary>
  private Animation CachedAnimationGlow
  {
    get
    {
      if (cachedAnimationGlow == null)
      {
        cachedAnimationGlow = glowAnimation.Skeleton.Data.FindAnimation(nameAnimationGlow);
      }
      return cachedAnimationGlow;
    }
  }
  private EventData CachedEventGlow
  {
    get
    {
      if (cachedEventGlow == null)
      {
        cachedEventGlow = glowAnimation.Skeleton.Data.FindEvent(nameEventGlow);
      }
      return cachedEventGlow;
    }
  }
  #endregion

  #region Mono
  /// <summary>
  /// Initialize and InitializeMesh run first so that Skeleton and State exist before ResetGlow and
  /// the cached lookups touch them.
  /// </summary>
  private void Awake()
  {
    glowAnimation.Initialize(true);
    glowAnimation.InitializeMesh();

    ResetGlow();
    isPlaying = false;
    isLooping = playLoop;

    minInterval = minDelayLoop;
    maxInterval = maxDelayLoop;
  }
  private void OnEnable()
  {
    glowAnimation.State.Event += GlowAnimation_State_Event;
    glowAnimation.State.Complete += GlowAnimation_State_Complete;

    ResetGlow();

    // playOnAwake is cleared here, so later enables restart the delayed cycle only if isPlaying is
    // still true.
    if (playOnAwake)
    {
      if (!isPlaying)
      {
        isPlaying = true;
      }
      playOnAwake = false;
    }

    if (isPlaying && isActiveAndEnabled)
    {
      StartCoroutine(CoroutineRandomDelay());
    }
  }
  private void OnDisable()
  {
    glowAnimation.State.Event -= GlowAnimation_State_Event;
    glowAnimation.State.Complete -= GlowAnimation_State_Complete;

    ResetGlow();
  }
  #endregion

  #region Public
  /// <summary>
  /// Starts a pass at once with no delay; further passes come only from the Complete handler when
  /// looping is true.
  /// </summary>
  public void Play(bool looping)
  {
    isLooping = looping;
    isPlaying = true;

    glowAnimation.State.ClearTracks();
    glowAnimation.State.SetAnimation(0, CachedAnimationGlow, false);
  }
  public void Stop()
  {
    isPlaying = false;
    isLooping = false;

    ResetGlow();
  }
  #endregion

  #region Private
  /// <summary>
  /// StopAllCoroutines cancels any pending delayed start. The animation is applied at time zero
  /// through Update(0) and LateUpdate so the skeleton shows its first pose. The tracks are then
  /// cleared, so nothing plays until the next SetAnimation.
  /// </summary>
  private void ResetGlow()
  {
    StopAllCoroutines();

    spriteGlow.color = Color.clear;

    glowAnimation.State.ClearTracks();
    glowAnimation.State.SetAnimation(0, CachedAnimationGlow, false);

    glowAnimation.Update(0f);
    glowAnimation.LateUpdate();

    glowAnimation.State.ClearTracks();
  }
  private IEnumerator CoroutineRandomDelay()
  {
    // WaitForSecondsRealtime ignores Time.timeScale, so with the defaults the next pass starts 1.5
    // to 2.0 real seconds later, even while the game is paused.
    yield return new WaitForSecondsRealtime(UnityRandom.Range(minInterval, maxInterval));

    glowAnimation.State.ClearTracks();
    glowAnimation.State.SetAnimation(0, CachedAnimationGlow, false);
  }
  #endregion

  #region Callbacks Handlers
  private void GlowAnimation_State_Event(TrackEntry trackEntry, Event e)
  {
    if (e.Data == CachedEventGlow)
    {
      Color newColor = Color.white;
      // With the default divisor of 100, an event integer of 50 gives alpha 0.5.
      newColor.a = e.Int / eventNormalValueAlpha;
      spriteGlow.color = newColor;
    }
  }
  private void GlowAnimation_State_Complete(TrackEntry trackEntry)
  {
    // StartCoroutine cannot run on an inactive object, so a pass that completes while disabled
    // ends the loop.
    if (isLooping && isActiveAndEnabled)
    {
      StartCoroutine(CoroutineRandomDelay());
    }
  }
  #endregion
}
