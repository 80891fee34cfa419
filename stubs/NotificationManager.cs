// Stand-in for the local notification SDK (it cannot be had here).
using System;

public static class NotificationManager
{
    public static event Action<int, string> OpenedViaNotification;

    /// <summary>
    /// The app is opened from a local notification sent the given days after the last play.
    /// </summary>
    public static void OpenFromNotification(int days, string text)
    {
        OpenedViaNotification?.Invoke(days, text);
    }
}
