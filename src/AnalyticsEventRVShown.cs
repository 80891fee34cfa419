/*
 * Rewarded-video shown event with Ad_Type and Ad_Number. The number is the session's RV count
 * after incrementing, so the first rewarded video is 1.
 */
using System.Collections.Generic;

public class AnalyticsEventRVShown : AnalyticsEventBase
{
    public int adNumber;
    public string adType;
    public override string EventName { get { return AnalyticsEventTypes.RVShown; } }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("Ad_Type", adType);
            data.Add("Ad_Number", adNumber);
            return data;
        }
    }
}
