// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications.NotificationManager): the device's scheduled list.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        public static List<string> Scheduled = new List<string>();

        public static void CancelAll()
        {
            Scheduled.Clear();
            Debug.Log("Notifications: all cancelled");
        }
    }
}
