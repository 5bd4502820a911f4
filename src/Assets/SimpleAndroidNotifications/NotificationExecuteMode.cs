/*
 * Choices for how exactly a scheduled Android notification should fire.
 */
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationExecuteMode
    {
        Inexact,
        Exact,
        ExactAndAllowWhileIdle
    }
}
