/*
 * Coins-collected analytics event. It appends the collected amount as a float and the Closed
 * string to the base payload; AnalyticsManager.SendCoinsCollectedEvent fills both from its
 * arguments.
 */
using System.Collections.Generic;

public class AnalyticsEventCoinsCollected : AnalyticsEventBase
{
    public float CoinsCollected;
    public string Closed;
    public override string EventName
    {
        get
        {
            return AnalyticsEventTypes.CoinsCollected;
        }
    }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("CoinsCollected", CoinsCollected);
            data.Add("Closed", Closed);
            return data;
        }
    }
}
