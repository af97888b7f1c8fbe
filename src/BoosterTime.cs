/*
 * Booster that carries one inspector-set whole-number time value, exposed read-only.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class BoosterTime : Booster
{
    [SerializeField]
    private int time;

    public int Time
    {
        get
        {
            return time;
        }
    }
}
