/*
 * Event for an app opened via a notification. It always adds Type set to LocalNotification,
 * publishes DaysAfterPlaying under DaysSinceLastLogin, and adds the message.
 */
using System.Collections.Generic;

public class AnalyticsEventNotificationReturn : AnalyticsEventBase
{
    public string Message;
    public int DaysAfterPlaying;
    public override string EventName { get { return AnalyticsEventTypes.Notification; } }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("Type", "LocalNotification");
            data.Add("DaysSinceLastLogin", DaysAfterPlaying);
            data.Add("Message", Message);
            return data;
        }
    }
}
