using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// A link to a prefab in Resources by its path. GetInstance makes a copy of it; where the art is
/// missing, a blank object named after the path stands in.
/// </summary>
[Serializable]
public class AssetLink
{
    public string assetGUID;

    public Object GetInstance()
    {
        GameObject prefab = Resources.Load<GameObject>(assetGUID);
        return prefab != null ? Object.Instantiate(prefab) : new GameObject(assetGUID);
    }
}
