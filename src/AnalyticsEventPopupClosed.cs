/*
 * Popup_Closed event that appends popup number, action, sale and trigger. AnalyticsManager gives
 * it the current popup number and then increments the counter, so a popup's open and close share a
 * number: the first popup reports 0 for both, the next one 1.
 */
using System.Collections.Generic;

public class AnalyticsEventPopupClosed : AnalyticsEventBase
{
    public int popupNumber;
    public string PopupActionTaken;
    public string CurrentSale;
    public string TriggeredBy;
    public override string EventName { get { return AnalyticsEventTypes.PopupClosed; } }
    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("popupNumber", popupNumber);
            data.Add("PopupActionTaken", PopupActionTaken);
            data.Add("CurrentSale", CurrentSale);
            data.Add("TriggeredBy", TriggeredBy);
            return data;
        }
    }
}
