using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Copies of one prefab kept for reuse. Pop hands out an idle copy, or makes a new one, active at the
/// scene root; Push deactivates a copy and keeps it under the pool manager until it is popped again.
/// IPoolCallback components on a copy hear when it is made, popped and pushed.
/// </summary>
public class ObjectPool
{
    private readonly GameObject prefab;
    private readonly PoolManager manager;
    private readonly Stack<GameObject> idle = new Stack<GameObject>();

    public ObjectPool(GameObject prefab, PoolManager manager)
    {
        this.prefab = prefab;
        this.manager = manager;
    }

    public GameObject Pop()
    {
        GameObject item = null;
        // Copies destroyed while out of the pool or with their holder are skipped.
        while (item == null && idle.Count > 0)
        {
            item = idle.Pop();
        }
        if (item == null)
        {
            item = Object.Instantiate(prefab);
            item.name = prefab.name;
            manager.Register(item, this);
            Notify(item, callback => callback.OnCreateFromPool());
        }
        item.transform.SetParent(null, false);
        item.SetActive(true);
        Notify(item, callback => callback.OnPop());
        return item;
    }

    public void Push(GameObject item)
    {
        if (item == null || idle.Contains(item))
        {
            return;
        }
        Notify(item, callback => callback.OnPush());
        item.SetActive(false);
        item.transform.SetParent(manager.transform, false);
        idle.Push(item);
    }

    public static void Notify(GameObject item, Action<IPoolCallback> call)
    {
        foreach (var callback in item.GetComponentsInChildren<IPoolCallback>(true))
        {
            call(callback);
        }
    }
}
