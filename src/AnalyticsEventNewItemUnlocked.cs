/*
 * NewItemUnlocked event that adds nothing, so only the shared device, session and balance keys are
 * sent.
 */
using System.Collections.Generic;

public class AnalyticsEventNewItemUnlocked : AnalyticsEventBase
{
    public override string EventName { get { return AnalyticsEventTypes.NewItemUnlocked; } }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            return data;
        }
    }
}
