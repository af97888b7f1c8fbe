/*
 * Prepares a location's scene object once. InitLocation creates its listed background particle
 * effects, then scales each active transform's local x and y position, and the ground collider's
 * offset and size, by the game's retina multiplier. The isInitialised flag makes repeat calls do
 * nothing, so effects are not spawned twice and the scaling is not compounded. DeInitLocation only
 * asks the sprite collection manager to unload general sprite collections.
 */
using UnityEngine;
using System.Collections.Generic;

public class Location : MonoBehaviour
{
    [SerializeField] private LocationType locationType;
    [SerializeField] private Transform backgroundTransform;
    [SerializeField] private Transform rapperPositionTransform;
    [SerializeField] private BoxCollider2D groundCollider;

    private bool isInitialised = false;
    
    [SerializeField, Enum(typeof(ParticleSystemKeys))]
    private List<string> effectKeys = new List<string>();

    private List<ParticleSystemHandler> effects = new List<ParticleSystemHandler>();

    public LocationType LocationType
    {
        get
        {
            return locationType;
        }
    }

    public float FloorYPosition
    {
        get
        {
            // The floor height is the location root's own world y, not a value taken from the
            // ground collider.
            return transform.position.y;
        }
    }
    
    public Transform RapperPositionTransform
    {
        get
        {
            return rapperPositionTransform;
        }
    }

    public void InitLocation()
    {
        if (!isInitialised)
        {
            isInitialised = true;
            
            var manager = SingletonMonoBehaviour<ParticleSystemManager>.Instance;
            var count = effectKeys.Count;
            for (int i = 0; i < count; i++)
            {
                // Effects are parented to the background in local space at its origin, so they
                // move with the background.
                var effect = manager.CreateSystem(effectKeys[i], true, Vector3.zero, Quaternion.identity, backgroundTransform, TransformMode.Local);
                if (effect != null)
                {
                    // Resets each effect to unit scale. A creation that returns null is skipped,
                    // so effects holds only created handlers.
                    effect.CachedTransform.localScale = Vector3.one;
                    effects.Add(effect);
                }
            }

            // Includes this object's own transform, so the root's local position is scaled too;
            // inactive children are skipped by default. With multiplier 2, a child at (1.5, -3, 4)
            // moves to (3, -6, 4), and z is unchanged.
            var transforms = GetComponentsInChildren<Transform>();
            var retinaMultiplier = GameManager.RetinaMultiplier;
            for (int i = 0; i < transforms.Length; i++)
            {
                var pos = transforms[i].localPosition;
                pos.x *= retinaMultiplier;
                pos.y *= retinaMultiplier;
                transforms[i].localPosition = pos;
            }

            if (groundCollider != null)
            {
                groundCollider.offset *= retinaMultiplier;
                groundCollider.size *= retinaMultiplier;
            }
        }
    }
    
    public void DeInitLocation()
    {
        SingletonMonoBehaviour<SpriteCollectionsManager>.Instance.UnloadGeneralSpriteCollections(1f);
    }
}
