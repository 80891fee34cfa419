/*
 * Store purchase event that AnalyticsManager sends when a purchase opens, fails or is approved,
 * with ActionType recording which step. Its fields are appended to the base payload. Only the
 * failure sets ErrorMessage, and only the approval sets PriceCurrency, TransactionId and
 * UserToken, so the other steps send those keys as null.
 */
using System.Collections.Generic;

public class AnalyticsEventInAppPurchase : AnalyticsEventBase
{
    /// <summary>
    /// The three ActionType values, one for each purchase callback that AnalyticsManager.Init
    /// subscribes.
    /// </summary>
    public class AnalyticsPurchaseActionType
    {
        public const string Open = "Open";
        public const string Approved = "Approved";
        public const string Failed = "Failed";
    }

    public int adNumber;
    public string ActionType;
    public string ErrorMessage;
    public string ItemType;
    public decimal ItemPrice;
    public string PriceCurrency;
    public string TriggeredBy;
    public string CurrentSale;
    public string TransactionId;
    public string UserToken;
    public override string EventName
    {
        get
        {
            return AnalyticsEventTypes.InApp;
        }
    }

    public override Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = base.Data;
            data.Add("ActionType", ActionType);
            data.Add("ErrorMessage", ErrorMessage);
            data.Add("ItemType", ItemType);
            data.Add("ItemPrice", ItemPrice);
            data.Add("TriggeredBy", TriggeredBy);
            data.Add("CurrentSale", CurrentSale);
            data.Add("PriceCurrency", PriceCurrency);
            data.Add("TransactionId", TransactionId);
            data.Add("UserToken", UserToken);
            return data;
        }
    }
}
