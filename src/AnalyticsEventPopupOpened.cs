/*
 * Popup_Opened event that appends the popup number, sale, pushed flag and trigger. The number is
 * read before the matching close event increments it, so an open and its close carry the same
 * number.
 */
using System.Collections.Generic;

public class AnalyticsEventPopupOpened : AnalyticsEventBase
{
    public int popupNumber;
    public string PopupActionTaken;
    public string CurrentSale;
    public bool IsPushed;
    public string TriggeredBy;
    public override string EventName { get { return AnalyticsEventTypes.PopupOpened; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("popupNumber", popupNumber);
            // The action key is written as the constant Opened for every event of this type.
            data.Add("PopupActionTaken", "Opened");
            data.Add("CurrentSale", CurrentSale);
            data.Add("IsPushed", IsPushed);
            data.Add("TriggeredBy", TriggeredBy);
            return data;
        }
    }
}
