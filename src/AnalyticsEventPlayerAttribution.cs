/*
 * Player_Attribution event that forwards, unchanged under Raw_Data, the attribution string that
 * AnalyticsManager receives from AppsflyerExecuter.
 */
using System.Collections.Generic;

public class AnalyticsEventPlayerAttribution : AnalyticsEventBase
{
    public string RawData;

    public override string EventName { get { return AnalyticsEventTypes.PlayerAttribution; } }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("Raw_Data", RawData);
            return data;
        }
    }
}
