/*
 * Static hub for every analytics event. Game code and SDK callbacks call its Send methods; each
 * one fills an event subclass, and SendEvent stamps the cached device, session and economy values,
 * wraps the payload as base64 JSON and hands it to the AnalyticsEventSender singleton. Init must
 * run first, because it fills those caches, advances the persisted session number and subscribes
 * the attribution, notification and purchase callbacks. The counters are shared static state, and
 * PromoteSession resets most of them when a long pause begins a new session.
 */
using Newtonsoft.Json;
using JellyTools.Appsflyer;
using JellyTools.Utils;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;

public static class AnalyticsManager
{
    /// <summary>
    /// Pause length in seconds at or above which a resume counts as a new session in
    /// CheckIsSessionEnd.
    /// </summary>
    public static readonly int MaxSecondsSessionPause = 120;
    private static string _gameID;

    private static int _playerLevel;
    private static string _UDID;
    private static string _IDFA;
    private static string _version;
    private static string _appsFlyerId;
    /// <summary>
    /// Per-session event sequence. Each sent event takes the current value, so numbering starts at
    /// 0 after Init or PromoteSession.
    /// </summary>
    private static int _eventNumber;
    /// <summary>
    /// Shared by popup open and close events and advanced only on close. Init zeroes it but
    /// PromoteSession does not.
    /// </summary>
    private static int _popupNumber;
    private static int _interstitialNumber;
    private static int _rvNumber;

    private static string _playerId;
    private static int _sessionLength;
    private static int _sessionNumber;
    private static string _ip;

    private static string _applicationPlatform;
    private static string _OS;

    /// <summary>
    /// Trigger of the most recently opened popup. It is reused as TriggeredBy for popup-close and
    /// for every in-app purchase event until another popup opens.
    /// </summary>
    private static string _LastIAPPopupTrigger;
    private static float startTime;
    private static string _lastRVTrigger;

    private static int _maxRobotLevel;
    private static float _coinsBalance;
    private static int _gemsBalance;

    /// <summary>
    /// Must run before any send, because SendEvent reads the caches filled here. Each call
    /// subscribes the callbacks again and sends a session start event.
    /// </summary>
    public static void Init(string gameID)
    {
       
        _eventNumber = 0;
        _interstitialNumber = 0;
        _rvNumber = 0;
        _popupNumber = 0;

        // The session number persists in PlayerPrefs: a stored 4 gives session 5, which is written
        // back so the next launch gets 6. With nothing stored, the first session is 1.
        _sessionNumber = PlayerPrefs.GetInt("SessionNumber", 0) + 1;
        PlayerPrefs.SetInt("SessionNumber", _sessionNumber);
      
        _UDID = SystemInfo.deviceUniqueIdentifier;
        _applicationPlatform = Application.platform.ToString();
        _OS = SystemInfo.operatingSystem;
        _version = Application.version;

        IPHostEntry host;
        host = Dns.GetHostEntry(Dns.GetHostName());
        _ip = host.AddressList[host.AddressList.Length - 1].ToString();

        _IDFA = JellyTools.JellyAdIdentifier.JellyAdIdentifierUtil.GetAdvertisingIdentifier();
        _gameID = gameID;

        AppsflyerExecuter.GotAttributionData += SendAttributionDataEvent;
        NotificationManager.OpenedViaNotification += SendNotificationReturnEvent;

        // Sent after the caches above are filled, so the start event already carries the device
        // fields and the new session number.
        SendSessionStartEvent();

        CodelessIAPStoreListener.IAPCompleted += SendInAppCompleted;
        CodelessIAPStoreListener.IAPFailed += SendInAppFailed;
        CodelessIAPStoreListener.IAPOpen += SendInAppOpen;
    }

    /// <summary>
    /// Each purchase handler looks up the product by its identifier to read its localized price.
    /// The open and failed events leave currency, transaction and token unset.
    /// </summary>
    public static void SendInAppOpen(string product)
    {
        var productType = CodelessIAPStoreListener.Instance.GetProduct(product);
        SendEvent(new AnalyticsEventInAppPurchase()
        {
            ActionType = AnalyticsEventInAppPurchase.AnalyticsPurchaseActionType.Open,
            ItemPrice = productType.metadata.localizedPrice,
            TriggeredBy = _LastIAPPopupTrigger,
            ItemType = product
        });
    }

    public static void SendInAppFailed(string product, string reason)
    {
        var productType = CodelessIAPStoreListener.Instance.GetProduct(product);
        SendEvent(new AnalyticsEventInAppPurchase()
        {
            ActionType = AnalyticsEventInAppPurchase.AnalyticsPurchaseActionType.Failed,
            ErrorMessage = reason,
            ItemPrice = productType.metadata.localizedPrice,
            TriggeredBy = _LastIAPPopupTrigger,
            ItemType = product
        });
    }

    public static void SendInAppCompleted(string product, string tokenID)
    {
        var productType = CodelessIAPStoreListener.Instance.GetProduct(product);
        SendEvent(new AnalyticsEventInAppPurchase()
        {
            ActionType = AnalyticsEventInAppPurchase.AnalyticsPurchaseActionType.Approved,
            ItemPrice = productType.metadata.localizedPrice,
            TriggeredBy = _LastIAPPopupTrigger,
            PriceCurrency = productType.metadata.isoCurrencyCode,
            ItemType = product,
            UserToken = tokenID,
            TransactionId = productType.transactionID
        });
    }

    /// <summary>
    /// Time of the last session end. DateTime.MinValue means no end is pending, which
    /// CheckIsSessionEnd treats as no new session.
    /// </summary>
    private static DateTime _sessionEndDate;

    /// <summary>
    /// Returns true only when a session has ended and at least MaxSecondsSessionPause seconds have
    /// passed. For example, 150 s counts as a new session, 90 s does not. On true it also starts a
    /// new session.
    /// </summary>
    public static bool CheckIsSessionEnd()
    {
        if (_sessionEndDate == DateTime.MinValue || (DateTime.Now - _sessionEndDate).TotalSeconds < MaxSecondsSessionPause)
        {
            return false;
        }
        PromoteSession();
        return true;
    }

    /// <summary>
    /// Stores triggeredBy as the last popup trigger in the same assignment, so the following close
    /// and purchase events report it. The popup number is not advanced here.
    /// </summary>
    public static void SendPopupOpenedEvent(string triggeredBy, bool isPushed)
    {
        SendEvent(new AnalyticsEventPopupOpened()
        {
            popupNumber = _popupNumber,
            TriggeredBy = _LastIAPPopupTrigger = triggeredBy,
            IsPushed = isPushed
        });
    }

    /// <summary>
    /// Reads the popup number before incrementing it, so this close pairs with the preceding open
    /// and the next popup gets the next number.
    /// </summary>
    public static void SendPopupClosedEvent()
    {
        var popupEvent = new AnalyticsEventPopupClosed();
        popupEvent.popupNumber = _popupNumber;
        popupEvent.TriggeredBy = _LastIAPPopupTrigger;
        _popupNumber += 1;
        SendEvent(popupEvent);
    }

    public static void SendNotificationReturnEvent(int days, string text)
    {
        SendEvent(new AnalyticsEventNotificationReturn()
        {
            DaysAfterPlaying = days,
            Message = text
        });
    }

    public static void SendAttributionDataEvent(string data)
    {
        SendEvent(new AnalyticsEventPlayerAttribution()
        {
            RawData = data
        });
    }

    /// <summary>
    /// Increments the interstitial counter before sending, so the first interstitial of a session
    /// is numbered 1. The click event later reuses this value.
    /// </summary>
    public static void SendAdShownEvent()
    {
        var adType = AdTypes.Interstitial;

        var analyticsEventAdShown = new AnalyticsEventAdShown();
        analyticsEventAdShown.adType = adType.ToString();
        _interstitialNumber += 1;
        analyticsEventAdShown.adNumber = _interstitialNumber;

        SendEvent(analyticsEventAdShown);

        // Mirrors the event to AppsFlyer only when its instance exists, naming it with the ad type
        // string plus _shown and passing the count and player level as strings.
        if (AppsflyerExecuter.instance != null)
        {
            var eventValues = new Dictionary<string, string>();
            eventValues.Add("Interstitial_Number", _interstitialNumber.ToString());
            eventValues.Add("Player_Level", _playerLevel.ToString());
            AppsflyerExecuter.instance.SendEvent(analyticsEventAdShown.adType + "_shown", eventValues);
        }
    }

    /// <summary>
    /// Does not advance the counter, so a click after the third interstitial shown is reported with
    /// number 3.
    /// </summary>
    public static void SendAdClickedEvent()
    {
        var adType = AdTypes.Interstitial;
        var analyticsEventAdClicked = new AnalyticsEventAdClicked();
        analyticsEventAdClicked.adType = adType.ToString();
        analyticsEventAdClicked.adNumber = _interstitialNumber;
        SendEvent(analyticsEventAdClicked);


        if (AppsflyerExecuter.instance != null)
        {
            var eventValues = new Dictionary<string, string>();
            eventValues.Add("Interstitial_Number", _interstitialNumber.ToString());
            eventValues.Add("Player_Level", _playerLevel.ToString());
            AppsflyerExecuter.instance.SendEvent(analyticsEventAdClicked.adType + "_clicked", eventValues);
        }
    }

    public static void SetLastRVTrigger(string trigger)
    {
        _lastRVTrigger = trigger;
    }

    public static void SendRVShownEvent()
    {
        var adType = AdTypes.RV;

        var analyticsEventRVShown = new AnalyticsEventRVShown();
        analyticsEventRVShown.adType = adType.ToString();
        _rvNumber += 1;
        analyticsEventRVShown.adNumber = _rvNumber;
        SendEvent(analyticsEventRVShown);

        if (AppsflyerExecuter.instance != null)
        {
            var eventValues = new Dictionary<string, string>();
            eventValues.Add("RV_Number", _rvNumber.ToString());
            eventValues.Add("Player_Level", _playerLevel.ToString());
            AppsflyerExecuter.instance.SendEvent(analyticsEventRVShown.adType + "_shown", eventValues);
        }
    }

    public static void SendRVCompletedEvent()
    {
        var adType = AdTypes.RV;

        var analyticsEventRVCompleted = new AnalyticsEventRVCompleted();
        analyticsEventRVCompleted.adType = adType.ToString();
        analyticsEventRVCompleted.adNumber = _rvNumber;
        
        analyticsEventRVCompleted.TriggeredBy = _lastRVTrigger;
        // The trigger is cleared after it is copied, so a completion without a fresh
        // SetLastRVTrigger call reports an empty string.
        _lastRVTrigger = "";

        SendEvent(analyticsEventRVCompleted);

        if (AppsflyerExecuter.instance != null)
        {
            var eventValues = new Dictionary<string, string>();
            eventValues.Add("RV_Number", _rvNumber.ToString());
            eventValues.Add("Player_Level", _playerLevel.ToString());
            AppsflyerExecuter.instance.SendEvent(analyticsEventRVCompleted.adType + "_completed", eventValues);
        }
    }

    public static void SendLevelUpEvent(int level)
    {
        // Stored before sending, so this event and every later one, including the AppsFlyer ad
        // events, carry the new level.
        _playerLevel = level;

        SendEvent(new AnalyticsEventLevelUp()
        {
            level = level,
        });
    }

    public static void SendRankUpEvent(int rank)
    {
        SendEvent(new AnalyticsEventRankUp
        {
            rank = rank,
        });
    }

    public static void SendSessionStartEvent()
    {
        // Records the real-time clock at session start; SendSessionEndEvent subtracts it to get
        // the session length.
        startTime = Time.realtimeSinceStartup;
        SendEvent(new AnalyticsEventStartSession());
        Debug.Log(" MY IDFA " + _IDFA);
    }

    public static void SendCoinsCollectedEvent(float coins, string closed)
    {
        SendEvent(new AnalyticsEventCoinsCollected()
        {
            Closed = closed,
            CoinsCollected = coins
        });
    }

    /// <summary>
    /// Starts a new session in place. It clears the pending end time, restarts event, interstitial
    /// and RV numbering, and advances the persisted session number the same way Init does. It sends
    /// no event; the resume handler in AnalyticsEventSender sends the start event.
    /// </summary>
    public static void PromoteSession(float waitTime = 0)
    {
        _sessionEndDate = DateTime.MinValue;
        _eventNumber = 0;
        _interstitialNumber = 0;
        _rvNumber = 0;
        _sessionNumber = PlayerPrefs.GetInt("SessionNumber", 0) + 1;
        PlayerPrefs.SetInt("SessionNumber", _sessionNumber);
    }

    public static void SendNewItemUnlockedEvent()
    {
        SendEvent(new AnalyticsEventNewItemUnlocked
        {
        });
    }

    /// <summary>
    /// waitTime is subtracted from the time since start and rounded. For example, 125.6 s since
    /// start with a waitTime of 5 gives 121.
    /// </summary>
    public static void SendSessionEndEvent(float waitTime = 0)
    {
        _sessionEndDate = DateTime.Now;
        int sessionLength = Mathf.RoundToInt(Time.realtimeSinceStartup - startTime - waitTime);
        SendEvent(new AnalyticsEventEndSession()
        {
            SessionLength = sessionLength
        });
    }

    public static void SendInGamePurchaseEvent(string itemID, Dictionary<string, float> itemPrice, string itemType)
    {
        SendEvent(new AnalyticsEventInGamePurchase()
        {
            ItemPrice = itemPrice,
            TypeID = itemID,
            ItemType = itemType

        });
    }

    /// <summary>
    /// These setters only cache values, which appear in the next events sent rather than in an
    /// event of their own.
    /// </summary>
    public static void SetMaxRobotLevel(int level)
    {
        _maxRobotLevel = level;
    }

    public static void SetCoinBalance(float coins)
    {
        _coinsBalance = coins;
    }

    public static void SetGemBalance(int gems)
    {
        _gemsBalance = gems;
    }

    public static void SendMergeMadeEvent()
    {
        SendEvent(new AnalyticsEventMergeMade());
    }

    /// <summary>
    /// Drops the event when no AnalyticsEventSender instance exists, and in that case no event
    /// number is used up.
    /// </summary>
    public static void SendEvent(AnalyticsEventBase analyticsEvent)
    {
        if (!MonoSingleton<AnalyticsEventSender>.instance)
        {
            return;
        }
        analyticsEvent.PlayerLevel = _playerLevel;
        // Post-increment: the event gets the current number and the counter moves on. For example,
        // the session start after Init is 0 and the next event is 1.
        analyticsEvent.EventID = _eventNumber++; 
        analyticsEvent.SessionID = _sessionNumber;
        analyticsEvent.Version = _version;
        analyticsEvent.IP = _ip;
        analyticsEvent.GameID = _gameID;
        analyticsEvent.OS = _OS;
        analyticsEvent.ApplicationPlatrofm = _applicationPlatform;
        analyticsEvent.UDID = _UDID;
        analyticsEvent.IDFA = _IDFA;
        analyticsEvent.Max_Robot_Level = _maxRobotLevel;
        analyticsEvent.CoinsBalance = _coinsBalance;
        analyticsEvent.GemsBalance = _gemsBalance;

        if (AppsflyerExecuter.instance != null)
        {
            analyticsEvent.AppsFlyerID = AppsflyerExecuter.instance.GetAppsFlyerID();
        }

        var properties = analyticsEvent.Data;

        // The body has three keys: the event name, the properties dictionary and a new GUID per
        // call, so resending the same event object produces distinct GUIDs.
        var requestBody = new Dictionary<string, object>();
        requestBody.Add("event", analyticsEvent.EventName);
        requestBody.Add("properties", properties);
        requestBody.Add("guid", Guid.NewGuid().ToString());


        string json = JsonConvert.SerializeObject(requestBody);
        // The JSON is UTF-8 encoded and then base64 encoded. Base64 output is plain ASCII, so the
        // ASCII bytes below keep it unchanged.
        string base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(json));

        var data = Encoding.ASCII.GetBytes(base64);

        // With SQS enabled the base64 string is passed as well, and the sender then uses only that
        // string. Otherwise the bytes are posted over HTTP.
        if (MonoSingleton<AnalyticsEventSender>.instance.UseAmazonSQS)
        {
            MonoSingleton<AnalyticsEventSender>.instance.SendEvent(data, base64);
        }
        else
        {
            MonoSingleton<AnalyticsEventSender>.instance.SendEvent(data);
        }
    }
}
