using UnityEngine;

/// <summary>
/// Plays and stops the particle systems of one effect object. An effect played once goes back to
/// its pool by itself when all its systems have ended.
/// </summary>
public class ParticleSystemHandler : MonoBehaviour
{
    private Transform cachedTransform;
    private bool isReturnOnEnd;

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

    /// <summary>
    /// True while any system of the effect still plays.
    /// </summary>
    public bool IsPlaying
    {
        get
        {
            foreach (var system in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (system.isPlaying)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void Play()
    {
        Play(true);
    }

    /// <summary>
    /// Restarts the effect's own systems, and those of its children when withChildren is set.
    /// </summary>
    public void Play(bool withChildren)
    {
        foreach (var system in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : GetComponents<ParticleSystem>())
        {
            system.Play(false);
        }
    }

    public void Stop()
    {
        isReturnOnEnd = false;
        foreach (var system in GetComponentsInChildren<ParticleSystem>(true))
        {
            system.Stop(false);
        }
    }

    /// <summary>
    /// Plays the effect, which returns to its pool when it ends.
    /// </summary>
    public void PlayOnce()
    {
        Play(true);
        isReturnOnEnd = true;
    }

    private void Update()
    {
        if (isReturnOnEnd && !IsPlaying)
        {
            isReturnOnEnd = false;
            ParticleSystemPoolHelper.ReturnToPool(this);
        }
    }
}
