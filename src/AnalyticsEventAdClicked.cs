/*
 * Interstitial-click analytics event: it adds the ad type and the ad number, under the keys
 * Ad_Type and Ad_Number, to the shared base payload.
 */
using System.Collections.Generic;

public class AnalyticsEventAdClicked : AnalyticsEventBase
{
    public int adNumber;
    public string adType;
    public override string EventName { get { return AnalyticsEventTypes.AdClicked; } }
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
