/*
 * Plays a particle effect whenever the character's Spine animation fires one chosen event. While
 * enabled, the component listens to the animation state's events and compares each event's data
 * with the looked-up event. On a match it waits the set delay, then either spawns a system under
 * the next parent in rotation or plays one at the character's position.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class DancerEmission : MonoBehaviour
{
    #region Variables

    #region Public variables

    #endregion

    #region Private variables

    [SerializeField] private SkeletonAnimation characterAnimation;
    [SerializeField] [Enum(typeof(ParticleSystemKeys))] private string effectKey;
    [SerializeField] [SpineEvent] private string effectEventName;
    [SerializeField] private float effectDelay;
    private EventData cachedEffectEvent;

    [SerializeField] private List<Transform> effectsParentTransforms = new List<Transform>();
    private int effectsCounter = 0;
    #endregion

    #region Properties

    private EventData CachedEffectEvent {
        get {
            if (cachedEffectEvent == null)
            {
                // Resolved on first use and kept afterwards.
                cachedEffectEvent = characterAnimation.Skeleton.Data.FindEvent(effectEventName);
            }
            return cachedEffectEvent;
        }
    }
    #endregion

    #endregion

    void OnEnable() {
        characterAnimation.State.Event += CharacterAnimation_State_Event;
    }

    void OnDisable() {
        // Mirrors OnEnable, so re-enabling does not stack duplicate handlers.
        characterAnimation.State.Event -= CharacterAnimation_State_Event;
    }

    void CharacterAnimation_State_Event (TrackEntry trackEntry, Spine.Event e) {
        if (e.Data == CachedEffectEvent)
        {
            Scheduler.Instance.CallMethodWithDelay(this, delegate {

                if (effectsParentTransforms.Count > 0)
                {
                    // Spawned at local zero under the chosen parent, so it follows that parent.
                    ParticleSystemHandler system = ParticleSystemManager.Instance.CreateSystem(effectKey, false, Vector3.zero, Quaternion.identity, effectsParentTransforms[effectsCounter], TransformMode.Local);
                    system.CachedTransform.localScale = Vector3.one;

                    // Cycles through the parents round-robin: with three, the counter goes 0, 1,
                    // 2, 0.
                    effectsCounter = (effectsCounter+1)%effectsParentTransforms.Count;
                }
                else
                {
                    ParticleSystemManager.Instance.PlaySystemOnce(effectKey, this.characterAnimation.transform.position);
                }


            }, effectDelay);
        }
    }
}
