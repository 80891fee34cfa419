/*
 * Scene object that delivers the encoded payloads AnalyticsManager builds, either through the SQS
 * component or by HTTP POST with a timeout and retries. On init it lowercases the game ID,
 * initializes AnalyticsManager and, when SendAdsEvents is set, forwards IronSourceManager ad
 * callbacks; InternalOnDestroy removes them under the same flag. Pause, resume and quit callbacks
 * drive the session end and start events.
 */
using Assets.Core.HyperEngine.Scripts.Engine.Config;
using AWSSDK.Examples;
using JellyTools.Utils;
using System.Collections;
using UnityEngine;

public class AnalyticsEventSender : MonoSingleton<AnalyticsEventSender>
{
    public string eventsURL;
    public string debugEventURL;
    public string gameID;
    private float _lastPause;
    private bool _didPause;
    public bool SendAdsEvents = true;

    public bool UseAmazonSQS = true;
    public SQSExample SQS;

    private bool _sessionPromoted;

    [SerializeField]
    private float _timeout;
    [SerializeField]
    private int _maxRetryAmount;

    protected override void InternalInit()
    {
        gameID = gameID.ToLower();
        InitGameAnalytics();
    }

    private void InitGameAnalytics()
    {
        AnalyticsManager.Init(gameID);
      
        if (SendAdsEvents)
        {
            IronSourceManager.AdShown += OnAdShown;
            IronSourceManager.AdClicked += OnAdClicked;
            IronSourceManager.RVShown += OnRVShown;
            IronSourceManager.RVCompleted += OnRVCompleted;
        }
    }

    /// <summary>
    /// A non-empty SQSMessage takes precedence and the byte array is then ignored. Otherwise the
    /// bytes are posted to debugEventURL when GameConfiguration.DebugMode is set, else to
    /// eventsURL.
    /// </summary>
    public void SendEvent(byte[] data, string SQSMessage = null)
    {
        if (!string.IsNullOrEmpty(SQSMessage))
        {
            SQS.SendMessageViaAnalytics(SQSMessage);
            return;
        }

        StartCoroutine(SendEventCoroutine(GameConfiguration.DebugMode ? debugEventURL : eventsURL, data));
    }

    /// <summary>
    /// Waits up to _timeout for the post. A request not done by then is disposed and retried; a
    /// completed request with an error is logged and not retried.
    /// </summary>
    private IEnumerator SendEventCoroutine(string url, byte[] data, int retryAttempt = 0)
    {
        WWW www = new WWW(url, data);
        yield return www.WaitForWww(_timeout);
        if (!www.isDone)
        {
            www.Dispose();
            if (retryAttempt >= _maxRetryAmount)
            {
                yield break;
            }
            // Recurses with the incremented attempt count. With _maxRetryAmount 2, attempts 0, 1
            // and 2 are made, three posts in all, before it gives up without logging.
            yield return SendEventCoroutine(url, data, ++retryAttempt);
            yield break;
        }
        if (www.error != null)
        {
            Debug.LogError(string.Format("Failed to send event to {0} with error {1}", url, www.error));
            www.Dispose();
            yield break;
        }
        www.Dispose();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            _didPause = true;
            AnalyticsManager.SendSessionEndEvent();
        }
        else
        {
            if (!_didPause)
            {
                return;
            }
            // Cancels sends still waiting or retrying from before the pause. A new session starts
            // only if CheckIsSessionEnd finds the pause long enough, and that call also resets the
            // session counters.
            StopAllCoroutines();
            if (AnalyticsManager.CheckIsSessionEnd())
            {
                AnalyticsManager.SendSessionStartEvent();
                _sessionPromoted = false;
            }
            _didPause = false;
        }
    }

    private void OnApplicationQuit()
    {
        AnalyticsManager.SendSessionEndEvent();
    }

    private void OnAdShown()
    {
        AnalyticsManager.SendAdShownEvent();
    }

    private void OnAdClicked()
    {
        AnalyticsManager.SendAdClickedEvent();
    }

    private void OnRVShown()
    {
        AnalyticsManager.SendRVShownEvent();
    }

    private void OnRVCompleted()
    {
        AnalyticsManager.SendRVCompletedEvent();
    }

    protected override void InternalOnDestroy()
    {
        if (SendAdsEvents)
        {
            IronSourceManager.AdShown -= OnAdShown;
            IronSourceManager.AdClicked -= OnAdClicked;
            IronSourceManager.RVShown -= OnRVShown;
            IronSourceManager.RVCompleted -= OnRVCompleted;
        }
    }
}
