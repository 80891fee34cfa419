/*
 * Rewarded-video completion event. Unlike the shown event, it uses the keys AdType and AdNumber
 * without underscores, plus TriggeredBy, which AnalyticsManager takes from the last stored RV
 * trigger.
 */
using System.Collections.Generic;

public class AnalyticsEventRVCompleted : AnalyticsEventBase
{
    public int adNumber;
    public string adType;
    public string TriggeredBy; 

    public override string EventName { get { return AnalyticsEventTypes.RVCompleted; } }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("AdType", adType);
            data.Add("AdNumber", adNumber);
            data.Add("TriggeredBy", TriggeredBy);
            return data;
        }
    }
}
