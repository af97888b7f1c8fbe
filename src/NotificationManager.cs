/*
 * Schedules and cancels local notifications for two groups, gift and reward, while the player has
 * them turned on. The on/off choice is saved, and turning it off cancels both groups. Each
 * register call first cancels every pending notification under its group key, then schedules
 * repeatTime new ones. Each one gets a randomly chosen localization key as its id and its
 * localized text as its body. Fire times are moved into the allowed hour window before scheduling.
 */
using UnityEngine;
using System;

public class NotificationManager : SingletonMonoBehaviour<NotificationManager>
{

    private const string USER_INFO_ID_KEY = "id";

    private const string GIFT_NOTIFICATION_KEY = "Gift";
    private const string REWARD_NOTIFICATION_KEY = "Reward";


    /// <summary>
    /// The allowed hour window is inclusive. Times with an hour above this or below the minimum are
    /// moved to the minimum hour.
    /// </summary>
    [SerializeField]
    private int MAX_NOTIFUCATION_HOUR = 23;
    [SerializeField]
    private int MIN_NOTIFICATION_HOUR = 10;

    private string[] giftNotificationStrings = new string[] { "localnotification.gift0", "localnotification.gift1", "localnotification.gift2" };
    private string[] rewardNotificationStrings = new string[] { "localnotification.reward0", "localnotification.reward1", "localnotification.reward2" };

    public enum RidesNotificationType
    {
        Gift,
        Reward
    }

    public bool IsEnableNotification
    {
        get
        {
            return CustomPlayerPrefs.GetBool("is_eneble_notification_key", false);
        }
        set
        {
            // Turning notifications off also cancels everything already pending in both groups.
            CustomPlayerPrefs.SetBool("is_eneble_notification_key", value, true);
            if (!value)
            {
                ClearAllNotification(RidesNotificationType.Gift);
                ClearAllNotification(RidesNotificationType.Reward);
            }
        }
    }

    protected override void Awake()
    {
        if (IsEnableNotification)
        {
        }

        base.Awake();
    }

    /// <summary>
    /// Only ever enables notifications; it never turns them off.
    /// </summary>
    public void QueryNotification()
    {
        if (!IsEnableNotification)
        {
            IsEnableNotification = true;
        }
    }

    public void RegisterNotification(RidesNotificationType type, DateTime fireDate, int repeatTime = 1)
    {
        if (IsEnableNotification)
        {
            string notificationKey = ChoseKeyString(type);

            // Clearing the group first means a new call replaces earlier schedules instead of
            // adding to them.
            UnregisterAllLocalNotification(notificationKey);

            DateTime date = ChoseDate(fireDate);

            // Fires once a day starting at the adjusted date: with repeatTime 3 and an adjusted
            // 12:00, the fires fall at 12:00 on that day and on the next two days.
            for (int i = 0; i < repeatTime; i++)
            {
                string key = ChoseNotificationString(type);
                RegisterLocalNotification(notificationKey, key, LocalisationManager.LocalizedStringOrSource(key), date.AddDays(i));
            }
        }
    }

    public void RegisterNotification(RidesNotificationType type, DateTime fireDate, TimeSpan repeatInterval, int repeatTime = 1)
    {
        if (IsEnableNotification)
        {
            string notificationKey = ChoseKeyString(type);

            UnregisterAllLocalNotification(notificationKey);

            DateTime date = ChoseDate(fireDate);

            for (int i = 0; i < repeatTime; i++)
            {
                // The interval is added before the first registration, so the first notification
                // fires one interval after the adjusted date, not at it.
                date = date.Add(repeatInterval);
                // The text is drawn again for each repeat, so repeats can show different messages.
                string key = ChoseNotificationString(type);
                RegisterLocalNotification(notificationKey, key, LocalisationManager.LocalizedStringOrSource(key), date);
            }
        }
    }

    private void ClearAllNotification(RidesNotificationType type)
    {
        UnregisterAllLocalNotification(ChoseKeyString(type));
    }

    private string ChoseKeyString(RidesNotificationType type)
    {
        switch (type)
        {
            case RidesNotificationType.Reward: return REWARD_NOTIFICATION_KEY;
            case RidesNotificationType.Gift: return GIFT_NOTIFICATION_KEY;
            default: return null;
        }
    }

    private string ChoseNotificationString(RidesNotificationType type)
    {
        switch (type)
        {
            case RidesNotificationType.Reward: return rewardNotificationStrings.RandomObject();
            case RidesNotificationType.Gift: return giftNotificationStrings.RandomObject();
            default: return null;
        }
    }

    /// <summary>
    /// Worked example with the window 10 to 23: a 07:45:20 fire time becomes 10:00:00 on the same
    /// day, and 15:30:10 stays as it is. If the maximum is set lower, say 21, then 22:05 becomes
    /// 10:00:00 on the next day. Any DateTime kind on the input is not carried over to the result.
    /// </summary>
    private DateTime ChoseDate(DateTime nextNotificationTime)
    {
        bool isOutsideNotificationHours = nextNotificationTime.Hour > MAX_NOTIFUCATION_HOUR || nextNotificationTime.Hour < MIN_NOTIFICATION_HOUR;
        int day = nextNotificationTime.Day;
        int hour = isOutsideNotificationHours ? MIN_NOTIFICATION_HOUR : nextNotificationTime.Hour;
        int min = isOutsideNotificationHours ? 0 : nextNotificationTime.Minute;
        int sec = isOutsideNotificationHours ? 0 : nextNotificationTime.Second;

        DateTime result = new DateTime(nextNotificationTime.Year, nextNotificationTime.Month, day, hour, min, sec);

        if (nextNotificationTime.Hour > MAX_NOTIFUCATION_HOUR)
        {
            result += TimeSpan.FromDays(1);
        }

        return result;
    }

    private void RegisterLocalNotification(string notificationKey, string notificationId, string alertBody, DateTime fireDate)
    {
        // Nothing is scheduled if the group key, the id or the localized body is null or empty.
        if (!string.IsNullOrEmpty(notificationKey) && !string.IsNullOrEmpty(notificationId) && !string.IsNullOrEmpty(alertBody))
        {
            LLNotificationManager.ScheduleLocalNotification(notificationKey, notificationId, LLNotificationSettings.IconFileName(), TargetSettings.TargetApplicationName(), alertBody, fireDate);
        }
    }

    private void UnregisterAllLocalNotification(string notificationKey)
    {
        if (!string.IsNullOrEmpty(notificationKey))
        {
            LLNotificationManager.CancelAllLocalNotification(notificationKey);
        }
    }
}
