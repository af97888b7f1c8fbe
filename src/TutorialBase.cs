/*
 * Base for the tutorials: it keeps the serialized key, a started flag that subclasses set, and a
 * pass flag stored in TutorialManager under that key. Subclasses call FireTutorialStart
 * themselves. FinishTutorial raises OnTutorialFinish with the key and sends analytics for the
 * "house" key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialBase : MonoBehaviour
{
    public static Action<string> OnTutorialStart;
    public static Action<string> OnTutorialFinish;

    public bool IsTutorialStarted
    {
        get { return isTutorialStarted; }
    }

    [SerializeField]
    [Enum(typeof(TutorialKeys))]
    private string tutorialKey;
    public string Tutorialkey
    {
        get { return tutorialKey; }
    }

    protected bool isTutorialStarted;

    public virtual bool IsTutorialPass
    {
        get
        {
            return SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialPass(tutorialKey);
        }
        // The assigned value is ignored, so any assignment, even false, marks the key as passed.
        set
        {
            SingletonMonoBehaviour<TutorialManager>.Instance.SetTutorialPass(tutorialKey);
        }
    }

    protected virtual void Awake()
    {       
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void Update()
    {
    }

    public virtual void SkipTutorial()
    {
    }

    public virtual void StartTutorial()
    {
        if (tutorialKey == "house")
        {
            SingletonMonoBehaviour<StatisticsManager>.Instance.SendAnalytics("tutorial_reset_start");
        }
    }

    public virtual void FinishTutorial()
    {
        // Clearing the flag first means the finish event goes out once per start even if
        // FinishTutorial is called again, while the "house" analytics below are sent on every
        // call.
        if (isTutorialStarted)
        {
            isTutorialStarted = false;
            FireTutorialFinish();
        }
        if (tutorialKey == "house")
        {
            SingletonMonoBehaviour<StatisticsManager>.Instance.SendAnalytics("tutorial_reset_finish", new Dictionary<string, object>
            {
                { "minutesingame", SingletonMonoBehaviour<StatisticsManager>.Instance.TotalInGameMinutes }
            });
        }

    }

    protected void FireTutorialStart()
    {
        if (OnTutorialStart != null)
        {
            OnTutorialStart(tutorialKey);
        }
    }

    protected void FireTutorialFinish()
    {
        if (OnTutorialFinish != null)
        {
            OnTutorialFinish(tutorialKey);
        }
    }
}
