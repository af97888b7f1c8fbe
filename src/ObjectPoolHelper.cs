using UnityEngine;

/// <summary>
/// Gives a copy back to the pool it came from; an object no pool made is destroyed.
/// </summary>
public static class ObjectPoolHelper
{
    public static void ReturnToPool(GameObject item)
    {
        var manager = PoolManager.InstanceIfExist;
        var pool = manager != null ? manager.PoolOf(item) : null;
        if (pool != null)
        {
            pool.Push(item);
        }
        else
        {
            Object.Destroy(item);
        }
    }
}
