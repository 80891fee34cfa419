/*
 * Checks the analytics events sent by the ad callbacks, the store listener, popups, progress
 * calls, notifications and attribution, plus the property dump of an event object. Each test runs
 * an action through the shared AnalyticsScene and reads the captured JObjects by their "event"
 * name and "properties" payload. The tests belong to one xUnit collection, so they never run in
 * parallel with each other. That matters because AnalyticsManager, the store listener and the
 * AppsFlyer executer are shared state that the tests set and read.
 */
using System.Collections.Generic;
using System.Linq;
using JellyTools.Appsflyer;
using Newtonsoft.Json.Linq;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Jobs 6 to 11: the events that the SDKs, the store and the game's own calls send.
/// </summary>
[Collection("analytics")]
public class EventTests
{
    private readonly AnalyticsScene _scene;

    public EventTests(AnalyticsScene scene)
    {
        _scene = scene;
    }

    /// <summary>
    /// Single throws unless exactly one captured event has the given name, so a missing or
    /// duplicated event fails the test here.
    /// </summary>
    private static JToken Named(List<JObject> events, string name)
    {
        return events.Single(sent => (string)sent["event"] == name)["properties"];
    }

    [Fact]
    public void AdEventsCountPerSessionAndReachAppsFlyer()
    {
        JToken shown = _scene.Send(IronSourceManager.ShowInterstitial)[0]["properties"];
        Assert.Equal("Interstitial", (string)shown["Ad_Type"]);
        // The second interstitial must carry the first one's Ad_Number plus one. For example, 4
        // then 5.
        int number = (int)Named(_scene.Send(IronSourceManager.ShowInterstitial), "Ad_Shown")["Ad_Number"];
        Assert.Equal((int)shown["Ad_Number"] + 1, number);
        // The click reuses the number of the ad just shown rather than advancing it.
        Assert.Equal(number, (int)Named(_scene.Send(IronSourceManager.ClickInterstitial), "Ad_Clicked")["Ad_Number"]);

        AnalyticsManager.SetLastRVTrigger("DoubleCoins");
        // The count of 2 matches the two events read back from this result, RV_Shown and
        // RV_Completed.
        List<JObject> video = _scene.Send(IronSourceManager.ShowRewardedVideo, 2);
        Assert.Equal("RV", (string)Named(video, "RV_Shown")["Ad_Type"]);
        Assert.Equal((int)Named(video, "RV_Shown")["Ad_Number"], (int)Named(video, "RV_Completed")["AdNumber"]);
        Assert.Equal("DoubleCoins", (string)Named(video, "RV_Completed")["TriggeredBy"]);
        // The second video gets an empty TriggeredBy, so the trigger set above is used up by one
        // completed video.
        Assert.Equal("", (string)Named(_scene.Send(IronSourceManager.ShowRewardedVideo, 2), "RV_Completed")["TriggeredBy"]);

        // The last six AppsFlyer events start at the second interstitial. The first interstitial
        // was sent earlier, so appsFlyer[0] is the second shown event and appsFlyer[1] is the
        // click.
        var appsFlyer = AppsflyerExecuter.instance.SentEvents.TakeLast(6).ToList();
        Assert.Equal(new[] { "Interstitial_shown", "Interstitial_clicked", "RV_shown", "RV_completed", "RV_shown", "RV_completed" },
            appsFlyer.Select(sent => sent.Key));
        // AppsFlyer values are strings, so the number is compared as text.
        Assert.Equal(number.ToString(), appsFlyer[1].Value["Interstitial_Number"]);
        Assert.Equal((string)shown["PlayerLevel"], appsFlyer[0].Value["Player_Level"]);
    }

    [Fact]
    public void StorePurchasesCarryThePriceAndTheLastPopupTrigger()
    {
        CodelessIAPStoreListener.Instance.AddProduct("gems_pack", 4.99m, "EUR");
        _scene.Send(() => AnalyticsManager.SendPopupOpenedEvent("ShopButton", false));
        List<JObject> failed = _scene.Send(() => CodelessIAPStoreListener.Instance.InitiatePurchase("gems_pack"), 2);
        // The stages are ordered by EventID rather than taken in list order, so Open comes before
        // Failed.
        JToken[] stages = failed.Select(sent => sent["properties"]).OrderBy(stage => (int)stage["EventID"]).ToArray();
        Assert.Equal(new[] { "Open", "Failed" }, stages.Select(stage => (string)stage["ActionType"]));
        Assert.All(stages, stage => Assert.Equal(4.99m, (decimal)stage["ItemPrice"]));
        Assert.All(stages, stage => Assert.Equal("ShopButton", (string)stage["TriggeredBy"]));
        Assert.Equal("PaymentDeclined", (string)stages[1]["ErrorMessage"]);

        // The listener is a shared instance, so approval is switched back off in finally even when
        // an assertion throws. Otherwise later purchases in other tests would be approved.
        CodelessIAPStoreListener.Instance.ApprovesPurchases = true;
        try
        {
            List<JObject> approved = _scene.Send(() => CodelessIAPStoreListener.Instance.InitiatePurchase("gems_pack"), 2);
            JToken stage = approved.Select(sent => sent["properties"]).Single(sent => (string)sent["ActionType"] == "Approved");
            Assert.Equal("EUR", (string)stage["PriceCurrency"]);
            // The approved event must carry the same transaction ID that the product holds after
            // the purchase.
            Assert.Equal(CodelessIAPStoreListener.Instance.GetProduct("gems_pack").transactionID, (string)stage["TransactionId"]);
            Assert.False(string.IsNullOrEmpty((string)stage["UserToken"]));
        }
        finally
        {
            CodelessIAPStoreListener.Instance.ApprovesPurchases = false;
        }
    }

    [Fact]
    public void PopupOpenAndCloseShareANumberThatAdvancesAfterTheClose()
    {
        JToken opened = _scene.Send(() => AnalyticsManager.SendPopupOpenedEvent("Settings", true))[0]["properties"];
        JToken closed = Named(_scene.Send(AnalyticsManager.SendPopupClosedEvent), "Popup_Closed");
        JToken next = Named(_scene.Send(() => AnalyticsManager.SendPopupOpenedEvent("Shop", false)), "Popup_Opened");
        // The close reuses the open's popupNumber and its trigger. Only the next open advances the
        // number by one.
        Assert.Equal((int)opened["popupNumber"], (int)closed["popupNumber"]);
        Assert.Equal("Settings", (string)closed["TriggeredBy"]);
        Assert.True((bool)opened["IsPushed"]);
        Assert.Equal((int)opened["popupNumber"] + 1, (int)next["popupNumber"]);
        // An event built directly and passed to SendEvent keeps the field set on it.
        JToken purchased = Named(_scene.Send(() => AnalyticsManager.SendEvent(new AnalyticsEventPopupClosed { PopupActionTaken = "Purchased" })), "Popup_Closed");
        Assert.Equal("Purchased", (string)purchased["PopupActionTaken"]);
    }

    [Fact]
    public void ProgressEventsCarryTheirKeysAndTheKeptLevelAndBalances()
    {
        AnalyticsManager.SetMaxRobotLevel(7);
        AnalyticsManager.SetCoinBalance(150.5f);
        AnalyticsManager.SetGemBalance(12);
        Assert.Equal(5, (int)Named(_scene.Send(() => AnalyticsManager.SendLevelUpEvent(5)), "Level_Up")["Level"]);
        JToken rank = Named(_scene.Send(() => AnalyticsManager.SendRankUpEvent(3)), "Rank_Up");
        Assert.Equal(3, (int)rank["Rank"]);
        // PlayerLevel comes from the level-up just sent, not from an argument of SendRankUpEvent.
        // The robot level and balances come from the setters above.
        Assert.Equal(5, (int)rank["PlayerLevel"]);
        Assert.Equal(7, (int)rank["Max_Robot_Level"]);
        Assert.Equal(150.5f, (float)rank["CoinsBalance"]);
        Assert.Equal(12, (int)rank["GemsBalance"]);

        JToken coins = Named(_scene.Send(() => AnalyticsManager.SendCoinsCollectedEvent(20, "Chest")), "Coins_Collected");
        Assert.Equal(20f, (float)coins["CoinsCollected"]);
        // The collection source "Chest" is read back under the key "Closed".
        Assert.Equal("Chest", (string)coins["Closed"]);
        JToken purchase = Named(_scene.Send(() => AnalyticsManager.SendInGamePurchaseEvent("ball_3",
            new Dictionary<string, float> { { "Coins", 100 } }, "Ball")), "Ingame_Purchase");
        // ItemPrice arrives as a nested object keyed by currency.
        Assert.Equal(100f, (float)purchase["ItemPrice"]["Coins"]);
        Assert.Equal("ball_3", (string)purchase["TypeID"]);
        Assert.Equal("Ball", (string)purchase["ItemType"]);
        Assert.Single(_scene.Send(AnalyticsManager.SendMergeMadeEvent), sent => (string)sent["event"] == "Merge_Made");
        Assert.Single(_scene.Send(AnalyticsManager.SendNewItemUnlockedEvent), sent => (string)sent["event"] == "NewItemUnlocked");
    }

    [Fact]
    public void NotificationReturnAndAttributionAreSent()
    {
        JToken notification = Named(_scene.Send(() => NotificationManager.OpenFromNotification(3, "Your balls miss you")), "Notification_Clicked");
        Assert.Equal("LocalNotification", (string)notification["Type"]);
        Assert.Equal(3, (int)notification["DaysSinceLastLogin"]);
        Assert.Equal("Your balls miss you", (string)notification["Message"]);
        JToken attribution = Named(_scene.Send(() => AppsflyerExecuter.DeliverAttributionData("{\"media_source\":\"organic\"}")), "Player_Attribution");
        Assert.Equal("{\"media_source\":\"organic\"}", (string)attribution["Raw_Data"]);
        Assert.Equal(AppsflyerExecuter.instance.GetAppsFlyerID(), (string)attribution["AppsflyerID"]);
    }

    [Fact]
    public void GetDataDumpsEveryPublicProperty()
    {
        Dictionary<string, object> data = new AnalyticsEventEndSession { SessionLength = 42, PlayerLevel = 4 }.GetData();
        // There is one entry per public property, including EventName and Data.
        Assert.Equal(typeof(AnalyticsEventEndSession).GetProperties().Length, data.Count);
        Assert.Equal("Session_End", data["EventName"]);
        Assert.Equal(42, data["SessionLength"]);
        Assert.Equal(4, data["PlayerLevel"]);
        // Data holds a nested dictionary with the same property values.
        Assert.Equal(42, ((Dictionary<string, object>)data["Data"])["SessionLength"]);
    }
}
