/*
 * Ad-shown analytics event that adds Ad_Type and Ad_Number to the base payload. AnalyticsManager
 * fills both from its running interstitial counter before sending.
 */
using System.Collections.Generic;

public class AnalyticsEventAdShown : AnalyticsEventBase
{
    public int adNumber;
    public string adType;
    public override string EventName { get { return AnalyticsEventTypes.AdShown; } }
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
