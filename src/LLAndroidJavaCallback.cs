using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Hands a C# callback to the native plug-ins as a Java callback object: the native side calls
/// onCallback() or onCallback(bool). The callback runs at once when the time is negative, else that
/// many seconds of real time later on the main loop, so that it runs once the game is back from the
/// native screen.
/// </summary>
public class LLAndroidJavaCallback : AndroidJavaProxy
{
    private const string CALLBACK_INTERFACE = "com.game.plugins.LLCallback";

    private readonly Action callback;
    private readonly Action<bool> resultCallback;
    private readonly float time;

    private LLAndroidJavaCallback(Action callback, Action<bool> resultCallback, float time) : base(CALLBACK_INTERFACE)
    {
        this.callback = callback;
        this.resultCallback = resultCallback;
        this.time = time;
    }

    public static AndroidJavaProxy ProxyCallback(Action callback, float time = -1f)
    {
        return new LLAndroidJavaCallback(callback, null, time);
    }

    public static AndroidJavaProxy ProxyCallback(Action<bool> callback, float time = -1f)
    {
        return new LLAndroidJavaCallback(null, callback, time);
    }

    private void onCallback()
    {
        Run(callback);
    }

    private void onCallback(bool result)
    {
        Run(() => resultCallback(result));
    }

    private void Run(Action call)
    {
        if (time < 0f)
        {
            call();
        }
        else
        {
            SingletonMonoBehaviour<Scheduler>.Instance.StartCoroutine(CallAfterDelay(call));
        }
    }

    private IEnumerator CallAfterDelay(Action call)
    {
        yield return new WaitForSecondsRealtime(time);
        call();
    }
}
