// Stand-in for the plug-in layer's local notification service and its settings (LLNotificationSettings,
// TargetSettings): nothing is shown; the schedule is kept in Scheduled (stand-in only) and each change logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LLNotificationManager
{
    public struct Notification
    {
        public string key, id, icon, title, body;
        public DateTime fireDate;

        public override string ToString() => key + "/" + id + " at " + fireDate.ToString("s") + ": " + body;
    }

    public static readonly List<Notification> Scheduled = new List<Notification>();

    public static void ScheduleLocalNotification(string key, string id, string icon, string title, string body, DateTime fireDate)
    {
        var notification = new Notification { key = key, id = id, icon = icon, title = title, body = body, fireDate = fireDate };
        Scheduled.Add(notification);
        Debug.Log("notification scheduled: " + notification);
    }

    public static void CancelAllLocalNotification(string key)
    {
        Scheduled.RemoveAll(n => n.key == key);
        Debug.Log("notifications cancelled: " + key);
    }
}

public static class LLNotificationSettings
{
    public static string IconFileName() => "notification_icon";
}

public static class TargetSettings
{
    public static string TargetApplicationName() => Application.productName;
}
