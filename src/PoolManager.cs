using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one ObjectPool per prefab and knows which pool each copy came from. When the manager goes,
/// the copies still alive hear OnReturnToPool, the end of their pool's life.
/// </summary>
public class PoolManager : SingletonMonoBehaviour<PoolManager>
{
    private readonly Dictionary<GameObject, ObjectPool> poolsByPrefab = new Dictionary<GameObject, ObjectPool>();
    private readonly Dictionary<GameObject, ObjectPool> poolsByItem = new Dictionary<GameObject, ObjectPool>();

    public ObjectPool PoolForObject(GameObject prefab)
    {
        ObjectPool pool;
        if (!poolsByPrefab.TryGetValue(prefab, out pool))
        {
            pool = new ObjectPool(prefab, this);
            poolsByPrefab[prefab] = pool;
        }
        return pool;
    }

    /// <summary>
    /// The pool the copy came from, or null for an object no pool made.
    /// </summary>
    public ObjectPool PoolOf(GameObject item)
    {
        ObjectPool pool;
        return poolsByItem.TryGetValue(item, out pool) ? pool : null;
    }

    public void Register(GameObject item, ObjectPool pool)
    {
        poolsByItem[item] = pool;
    }

    protected override void OnDestroy()
    {
        foreach (var item in poolsByItem.Keys)
        {
            if (item != null)
            {
                ObjectPool.Notify(item, callback => callback.OnReturnToPool());
            }
        }
        base.OnDestroy();
    }
}
