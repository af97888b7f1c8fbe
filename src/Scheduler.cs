using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Calls an action after a delay in real time (it runs while a popup pauses the game), unless its
/// owner is gone by then.
/// </summary>
public class Scheduler : SingletonMonoBehaviour<Scheduler>
{
    public void CallMethodWithDelay(MonoBehaviour owner, Action method, float delay)
    {
        StartCoroutine(CallAfter(owner, method, delay));
    }

    private IEnumerator CallAfter(MonoBehaviour owner, Action method, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (owner != null && method != null)
        {
            method();
        }
    }
}
