/*
 * Merge_Made event with no fields of its own; its payload is exactly the shared base keys.
 */
using System.Collections.Generic;

public class AnalyticsEventMergeMade : AnalyticsEventBase
{
    public override string EventName { get { return AnalyticsEventTypes.MergeMade; } }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            return data;
        }
    }
}
