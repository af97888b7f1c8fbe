using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the tutorials it holds (its TutorialBase children): when the game loads, and whenever one
/// finishes, the first of them not yet passed starts, in their order; the house tutorial is started
/// only on request. Pass flags are kept by StatisticsManager. It also owns the tutorial fingers,
/// made from its templates and kept by key.
/// </summary>
public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
{
    /// <summary>
    /// Raised when a tutorial is passed.
    /// </summary>
    public static event Action OnTutorialPass;

    [SerializeField]
    private GUIFinger fingerPrefab;

    [SerializeField]
    private GUIFinger arrowFingerPrefab;

    private readonly Dictionary<string, GUIFinger> fingers = new Dictionary<string, GUIFinger>();
    private List<TutorialBase> tutorials = new List<TutorialBase>();

    /// <summary>
    /// The key of the tutorial running now; null when none is.
    /// </summary>
    public string CurrentTutorialKey { get; private set; }

    /// <summary>
    /// Every tutorial of the sequence (all but the house one) is passed.
    /// </summary>
    public bool IsTutorialSequencePass
    {
        get { return tutorials.TrueForAll(tutorial => tutorial.Tutorialkey == TutorialKeys.HOUSE || IsTutorialPass(tutorial.Tutorialkey)); }
    }

    public bool IsHouseTutorialSequencePass
    {
        get { return IsTutorialPass(TutorialKeys.HOUSE); }
    }

    protected override void Awake()
    {
        base.Awake();
        tutorials = new List<TutorialBase>(GetComponentsInChildren<TutorialBase>(true));
    }

    private void OnEnable()
    {
        GameManager.OnGameLoad += StartNextTutorial;
        TutorialBase.OnTutorialFinish += TutorialBase_OnTutorialFinish;
    }

    private void OnDisable()
    {
        GameManager.OnGameLoad -= StartNextTutorial;
        TutorialBase.OnTutorialFinish -= TutorialBase_OnTutorialFinish;
    }

    public bool IsTutorialPass(string key)
    {
        return SingletonMonoBehaviour<StatisticsManager>.Instance.GetTutorialStepPass(key);
    }

    public void SetTutorialPass(string key)
    {
        if (!IsTutorialPass(key))
        {
            SingletonMonoBehaviour<StatisticsManager>.Instance.SetTutorialStepPass(key, true);
            if (OnTutorialPass != null)
            {
                OnTutorialPass();
            }
        }
    }

    /// <summary>
    /// Starts the tutorial with that key unless it is passed or already running.
    /// </summary>
    public void StartTutorial(string key)
    {
        TutorialBase tutorial = tutorials.Find(obj => obj.Tutorialkey == key);
        if (tutorial != null && CurrentTutorialKey != key && !IsTutorialPass(key))
        {
            CurrentTutorialKey = key;
            tutorial.StartTutorial();
        }
    }

    public GUIFinger CreateFinger(string key, Transform parent, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), TransformMode mode = TransformMode.Local)
    {
        return CreateFinger(fingerPrefab, key, parent, position, rotation, mode);
    }

    public GUIFinger CreateArrowFinger(string key, Transform parent, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion), TransformMode mode = TransformMode.Local)
    {
        return CreateFinger(arrowFingerPrefab, key, parent, position, rotation, mode);
    }

    /// <summary>
    /// The finger made under that key, or null.
    /// </summary>
    public GUIFinger GetFinger(string key)
    {
        GUIFinger finger;
        fingers.TryGetValue(key, out finger);
        return finger;
    }

    public void DestroyFinger(string key)
    {
        GUIFinger finger;
        if (fingers.TryGetValue(key, out finger))
        {
            fingers.Remove(key);
            if (finger != null)
            {
                Destroy(finger.gameObject);
            }
        }
    }

    /// <summary>
    /// A new finger replaces the one of the same key. An unset rotation (all zero) counts as none.
    /// </summary>
    private GUIFinger CreateFinger(GUIFinger prefab, string key, Transform parent, Vector3 position, Quaternion rotation, TransformMode mode)
    {
        DestroyFinger(key);
        if (rotation.Equals(default(Quaternion)))
        {
            rotation = Quaternion.identity;
        }
        GUIFinger finger = Instantiate(prefab, parent);
        finger.name = key;
        if (mode == TransformMode.Local)
        {
            finger.CachedTransform.localPosition = position;
            finger.CachedTransform.localRotation = rotation;
        }
        else
        {
            finger.CachedTransform.position = position;
            finger.CachedTransform.rotation = rotation;
        }
        fingers[key] = finger;
        return finger;
    }

    private void StartNextTutorial()
    {
        TutorialBase next = tutorials.Find(obj => obj.Tutorialkey != TutorialKeys.HOUSE && !IsTutorialPass(obj.Tutorialkey));
        if (next != null)
        {
            StartTutorial(next.Tutorialkey);
        }
    }

    private void TutorialBase_OnTutorialFinish(string key)
    {
        if (CurrentTutorialKey == key)
        {
            CurrentTutorialKey = null;
        }
        StartNextTutorial();
    }
}
