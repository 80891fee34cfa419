/// <summary>
/// String constants used as event names by the event classes; Notification serves both notification
/// event types. The session start and end names are literals in their own classes. SessionNumber
/// has the same text as the PlayerPrefs key and payload key used elsewhere.
/// </summary>
public class AnalyticsEventTypes
{
    public const string SessionNumber = "SessionNumber";

    public const string LevelUp = "Level_Up";
    public const string RankUp = "Rank_Up";
    public const string Notification = "Notification_Clicked";
    public const string AdShown = "Ad_Shown";
    public const string AdClicked = "Ad_Clicked";
    public const string RVShown = "RV_Shown";
    public const string PopupOpened = "Popup_Opened";
    public const string PopupClosed = "Popup_Closed";
    public const string InApp = "InApp_Purchase";
    public const string RVCompleted = "RV_Completed";
    public const string PlayerAttribution = "Player_Attribution";
    public const string NewItemUnlocked = "NewItemUnlocked";
    public const string CoinsCollected = "Coins_Collected";
    public const string IngamePurchase = "Ingame_Purchase";
    public const string MergeMade = "Merge_Made";
}
