using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts the game once the scene's objects are awake (the level, then OnGameLoad), pauses the game
/// time while any owner asks it to, and reports the game going to the background (OnGameSuspend),
/// when the reminders are scheduled.
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager>
{
    public static event Action OnGameLoad;

    /// <summary>
    /// True when the game goes to the background, false when it comes back.
    /// </summary>
    public static event Action<bool> OnGameSuspend;

    [SerializeField]
    private float giftReminderHours = 24f;

    [SerializeField]
    private int giftReminderDays = 3;

    private readonly HashSet<object> pauseOwners = new HashSet<object>();

    /// <summary>
    /// Positions and effects are laid out for 1x art and scaled by this for retina art.
    /// </summary>
    public static float RetinaMultiplier
    {
        get
        {
            return tk2dSystem.IsRetina ? 2f : 1f;
        }
    }

    public bool IsGamePaused
    {
        get
        {
            return pauseOwners.Count > 0;
        }
    }

    /// <summary>
    /// The game time stops while any owner holds a pause; each owner's pause is undone by its own
    /// PauseGame(false, owner).
    /// </summary>
    public void PauseGame(bool isPause, object owner)
    {
        if (isPause)
        {
            pauseOwners.Add(owner);
        }
        else
        {
            pauseOwners.Remove(owner);
        }
        Time.timeScale = IsGamePaused ? 0f : 1f;
    }

    private void Start()
    {
        SingletonMonoBehaviour<LevelsManager>.Instance.CreateLevel();
        if (OnGameLoad != null)
        {
            OnGameLoad();
        }
    }

    /// <summary>
    /// Going to the background schedules the gift reminders (NotificationManager keeps them to its
    /// hours, and only while the player allows them).
    /// </summary>
    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            SingletonMonoBehaviour<NotificationManager>.Instance.RegisterNotification(NotificationManager.RidesNotificationType.Gift,
                DateTime.Now.AddHours(giftReminderHours), giftReminderDays);
        }
        if (OnGameSuspend != null)
        {
            OnGameSuspend(isPaused);
        }
    }
}
