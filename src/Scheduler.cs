using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Calls an action after a delay in game time, unless its owner is gone by then.
/// </summary>
public class Scheduler : SingletonMonoBehaviour<Scheduler>
{
    public void CallMethodWithDelay(MonoBehaviour owner, Action method, float delay)
    {
        StartCoroutine(CallAfter(owner, method, delay));
    }

    private IEnumerator CallAfter(MonoBehaviour owner, Action method, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (owner != null && method != null)
        {
            method();
        }
    }
}
