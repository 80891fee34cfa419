/*
 * Session_End event carrying SessionLength in whole seconds. AnalyticsManager.SendSessionEndEvent
 * computes it from the real time elapsed since the session start.
 */
using System.Collections.Generic;

public class AnalyticsEventEndSession : AnalyticsEventBase
{
    public int SessionLength { get; set; }
    public override string EventName { get { return "Session_End"; } }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("SessionLength", SessionLength);
            return data;
        }
    }
}
