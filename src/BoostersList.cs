/*
 * Asset-backed singleton holding the inspector-filled booster list. The getter returns the same
 * list object, so callers change it in place.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class BoostersList : ScriptableSingleton<BoostersList>
{
    [SerializeField]
    private List<Booster> boosters = new List<Booster>();

    public List<Booster> Boosters
    {
        get
        {
            return boosters;
        }
    }
}
