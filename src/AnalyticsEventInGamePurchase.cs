/*
 * In-game purchase event. ItemPrice is a dictionary of floats added as a single value, so the
 * serialized payload carries it as a nested JSON object inside properties.
 */
using System.Collections.Generic;

public class AnalyticsEventInGamePurchase : AnalyticsEventBase
{
    public string ItemType;
    public Dictionary<string, float> ItemPrice;
    public string TypeID;  
    public override string EventName { get { return AnalyticsEventTypes.IngamePurchase; } }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("ItemType", ItemType);
            data.Add("ItemPrice", ItemPrice);
            data.Add("TypeID", TypeID);
            return data;
        }
    }
}
