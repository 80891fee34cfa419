/*
 * Rank_Up event that adds the rank under Rank. Unlike the level, AnalyticsManager keeps no copy of
 * the rank for later events.
 */
using System.Collections.Generic;

public class AnalyticsEventRankUp : AnalyticsEventBase
{
    public int rank;
    public override string EventName { get { return AnalyticsEventTypes.RankUp; } }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("Rank", rank);
            return data;
        }
    }
}
