/*
 * Notification event that appends Notification_ID and Text. It shares the Notification_Clicked
 * name with the notification-return event, so receivers tell them apart by their keys.
 */
using System.Collections.Generic;

public class AnalyticsEventNotificationLanding : AnalyticsEventBase
{
    public int notificationID;
    public string text;
    public override string EventName { get { return AnalyticsEventTypes.Notification; } }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("Notification_ID", notificationID);
            data.Add("Text", text);
            return data;
        }
    }
}
