using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes particle effects by their ParticleSystemKeys name, reusing pooled copies. The effect prefab
/// is loaded from Resources (Effects/KEY); where no art ships, a blank effect named by its key stands
/// in, with one particle system so it plays and ends.
/// </summary>
public class ParticleSystemManager : SingletonMonoBehaviour<ParticleSystemManager>
{
    private const string EFFECTS_FOLDER = "Effects/";

    private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    /// <summary>
    /// Makes the effect, playing, at position and rotation: local to parent in TransformMode.Local,
    /// world values otherwise. A kept effect stays until its user stops, destroys or returns it;
    /// one not kept returns to its pool when it ends.
    /// </summary>
    public ParticleSystemHandler CreateSystem(string key, bool isKept, Vector3 position, Quaternion rotation, Transform parent, TransformMode transformMode = TransformMode.World)
    {
        var handler = Handler(PoolManager.Instance.PoolForObject(Prefab(key)).Pop());
        var handlerTransform = handler.CachedTransform;
        handlerTransform.SetParent(parent, false);
        if (transformMode == TransformMode.Local)
        {
            handlerTransform.localPosition = position;
            handlerTransform.localRotation = rotation;
        }
        else
        {
            handlerTransform.position = position;
            handlerTransform.rotation = rotation;
        }
        if (isKept)
        {
            handler.Play(true);
        }
        else
        {
            handler.PlayOnce();
        }
        return handler;
    }

    /// <summary>
    /// Makes a copy of the linked effect, not pooled and not yet playing.
    /// </summary>
    public static ParticleSystemHandler CreateSystem(AssetLink link)
    {
        return Handler((GameObject)link.GetInstance());
    }

    /// <summary>
    /// Plays the effect once at a world position; it returns to its pool when it ends.
    /// </summary>
    public void PlaySystemOnce(string key, Vector3 position)
    {
        CreateSystem(key, false, position, Quaternion.identity, null);
    }

    /// <summary>
    /// Plays the effect once; it returns to its pool when it ends.
    /// </summary>
    public void PlaySystemOnce(string key, Vector3 position, Quaternion rotation, Transform parent, TransformMode transformMode = TransformMode.World)
    {
        CreateSystem(key, false, position, rotation, parent, transformMode);
    }

    /// <summary>
    /// Draws every renderer of the effect at the given sorting order.
    /// </summary>
    public void SortSystem(ParticleSystemHandler handler, int sortingOrder)
    {
        foreach (var effectRenderer in handler.GetComponentsInChildren<Renderer>(true))
        {
            effectRenderer.sortingOrder = sortingOrder;
        }
    }

    private GameObject Prefab(string key)
    {
        GameObject prefab;
        if (!prefabs.TryGetValue(key, out prefab))
        {
            prefab = Resources.Load<GameObject>(EFFECTS_FOLDER + key);
            if (prefab == null)
            {
                // The blank template waits inactive under the manager, out of the scene's play.
                prefab = new GameObject(key);
                prefab.SetActive(false);
                prefab.transform.SetParent(transform, false);
                prefab.AddComponent<ParticleSystem>();
            }
            prefabs[key] = prefab;
        }
        return prefab;
    }

    private static ParticleSystemHandler Handler(GameObject effect)
    {
        var handler = effect.GetComponent<ParticleSystemHandler>();
        if (handler == null)
        {
            handler = effect.AddComponent<ParticleSystemHandler>();
        }
        if (effect.GetComponentInChildren<ParticleSystem>(true) == null)
        {
            effect.AddComponent<ParticleSystem>();
        }
        return handler;
    }
}
