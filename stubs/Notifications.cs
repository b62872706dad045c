// Stand-in for the Android notifications plug-in (Assets.SimpleAndroidNotifications), a device service: it keeps
// each notification it is sent, one per id, and says it with Debug.Log. Nothing is delivered.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Event }

    public enum NotificationExecuteMode { Inexact }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay, RepeatInterval;
        public string Title, Message, Ticker, LargeIcon;
        public bool Sound, Vibrate, Light, Repeat;
        public int[] Vibration;
        public int LightOnMs, LightOffMs;
        public Color LightColor, SmallIconColor;
        public NotificationIcon SmallIcon;
        public NotificationExecuteMode ExecuteMode;
    }

    public static class NotificationManager
    {
        internal static readonly Dictionary<int, NotificationParams> scheduled = new Dictionary<int, NotificationParams>();

        public static int SendCustom(NotificationParams notificationParams)
        {
            scheduled[notificationParams.Id] = notificationParams;
            Debug.Log("Notification " + notificationParams.Id + " in " + notificationParams.Delay + ": " + notificationParams.Title);
            return notificationParams.Id;
        }
    }
}
