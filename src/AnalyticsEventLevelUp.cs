/*
 * Level_Up event that adds the new level under Level. AnalyticsManager stores that level first, so
 * PlayerLevel matches it.
 */
using System.Collections.Generic;

public class AnalyticsEventLevelUp : AnalyticsEventBase
{
    public int level;
    public override string EventName { get { return AnalyticsEventTypes.LevelUp; } }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("Level", level);
            return data;
        }
    }
}
