using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleAndroidNotifications;

public class MyNotificationsManager : MonoBehaviour
{
    /// <summary>
    /// Cancels every scheduled notification.
    /// </summary>
    public void DisableNotifications()
    {
        NotificationManager.CancelAll();
    }
}
