using System.Collections;
using UnityEngine;

/// <summary>
/// Frees the sprite collections of a location left behind: after a delay, so the new location's
/// sprites are in use by then, the assets nothing uses any more are unloaded.
/// </summary>
public class SpriteCollectionsManager : SingletonMonoBehaviour<SpriteCollectionsManager>
{
    public void UnloadGeneralSpriteCollections(float delay)
    {
        StartCoroutine(UnloadAfterDelay(delay));
    }

    private IEnumerator UnloadAfterDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
