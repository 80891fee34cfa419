/*
 * xUnit tests that share the AnalyticsScene fixture and check the analytics sender through what
 * reaches the local servers. They cover the session start sent on activation, HTTP posts to the
 * events or debug URL, and a retry on timeout but not on an error status. They also check that
 * nothing is sent while no sender instance is set, SQS delivery, and the session end and restart
 * around a pause. Each test that changes the shared sender, a static setting or Console.Error
 * restores it in finally, because later tests in the collection use the same objects.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Core.HyperEngine.Scripts.Engine.Config;
using JellyTools.Utils;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 2 to 5: analytics start, delivery over HTTP and SQS, and the session lifecycle.
/// </summary>
[Collection("analytics")]
public class DeliveryTests
{
    private readonly AnalyticsScene _scene;

    public DeliveryTests(AnalyticsScene scene)
    {
        _scene = scene;
    }

    [Fact]
    public void StartSendsSessionStartFirstWithTheNextSessionNumber()
    {
        // StartEvents must hold exactly the one event sent on activation. Its EventID is 0 and its
        // SessionNumber is one above the stored value: a stored 4 gives 5.
        JObject start = Assert.Single(_scene.StartEvents);
        JToken properties = start["properties"];
        Assert.Equal("Session_Start", (string)start["event"]);
        Assert.Equal(0, (int)properties["EventID"]);
        // The expected GameID is the configured "MergeBalls" in lower case.
        Assert.Equal("mergeballs", (string)properties["GameID"]);
        Assert.Equal(_scene.SessionNumberBefore + 1, (int)properties["SessionNumber"]);
        // GetInt rereads PlayerPrefs.json, so the incremented number must already be written by
        // the time activation's event arrives.
        Assert.True(PlayerPrefs.GetInt("SessionNumber") > _scene.SessionNumberBefore);
        foreach (string key in new[] { "UDID", "IP", "IDFA", "Version", "OperatingSystem", "ApplicationPlatform" })
        {
            Assert.False(string.IsNullOrEmpty((string)properties[key]), key);
        }
    }

    [Fact]
    public void HttpPostsTheBase64EventToTheEventsOrDebugUrl()
    {
        // With UseAmazonSQS off, the event is expected as an HTTP POST, which the server records
        // under its request path instead of the queue URL.
        _scene.Sender.UseAmazonSQS = false;
        try
        {
            JObject sent = Assert.Single(_scene.Send(AnalyticsManager.SendMergeMadeEvent));
            Assert.Equal("Merge_Made", (string)sent["event"]);
            Assert.NotNull(sent["properties"]);
            Assert.True(Guid.TryParse((string)sent["guid"], out _));
            Assert.Equal("/events", _scene.Server.Received.Last().Path);

            // DebugMode is static and seen by every later test, hence the reset in finally.
            GameConfiguration.DebugMode = true;
            _scene.Send(AnalyticsManager.SendMergeMadeEvent);
            Assert.Equal("/events/debug", _scene.Server.Received.Last().Path);
        }
        finally
        {
            GameConfiguration.DebugMode = false;
            _scene.Sender.UseAmazonSQS = true;
        }
    }

    [Fact]
    public void HttpRetriesATimedOutRequestButNotAnErrorAnswer()
    {
        string eventsURL = _scene.Sender.eventsURL;
        TextWriter errors = Console.Error;
        StringWriter log = new StringWriter();
        _scene.Sender.UseAmazonSQS = false;
        // A 0.2 s timeout lets each attempt against the silent server be abandoned quickly.
        AnalyticsScene.SetField(_scene.Sender, "_timeout", 0.2f);
        using RawServer silent = new RawServer(null);
        using RawServer failing = new RawServer("HTTP/1.1 500 Internal Server Error\r\nContent-Length: 0\r\n\r\n");
        try
        {
            _scene.Sender.eventsURL = silent.Url;
            AnalyticsManager.SendMergeMadeEvent();
            AnalyticsScene.RunFrames(1.5);
            // Three connections are the first attempt plus the two retries set by _maxRetryAmount,
            // each abandoned after 0.2 s; 1.5 s of frames leaves room for all three.
            Assert.Equal(3, silent.Connections);

            // Debug.LogError writes to Console.Error, so swapping it captures the error line in
            // log.
            Console.SetError(log);
            _scene.Sender.eventsURL = failing.Url;
            AnalyticsManager.SendMergeMadeEvent();
            AnalyticsScene.RunFrames(1);
            // The 500 answer completes the request with an error, which must be logged and not
            // retried, hence one connection.
            Assert.Equal(1, failing.Connections);
            Assert.Contains("Failed to send event to " + failing.Url, log.ToString());
        }
        finally
        {
            Console.SetError(errors);
            _scene.Sender.eventsURL = eventsURL;
            AnalyticsScene.SetField(_scene.Sender, "_timeout", 5f);
            _scene.Sender.UseAmazonSQS = true;
        }
    }

    [Fact]
    public void NothingIsSentAndNoEventIdUsedWithoutASender()
    {
        // The EventID of a normal send is the baseline for the check after the instance is
        // restored.
        int eventID = (int)_scene.Send(AnalyticsManager.SendMergeMadeEvent)[0]["properties"]["EventID"];
        MonoSingleton<AnalyticsEventSender>.instance = null;
        try
        {
            // With the instance cleared, count 0 makes Send wait 0.5 s and any message that
            // arrives fails the test.
            Assert.Empty(_scene.Send(AnalyticsManager.SendMergeMadeEvent, 0));
        }
        finally
        {
            MonoSingleton<AnalyticsEventSender>.instance = _scene.Sender;
        }
        // The next EventID follows the baseline directly, so the call made without a sender used
        // up no ID.
        Assert.Equal(eventID + 1, (int)_scene.Send(AnalyticsManager.SendMergeMadeEvent)[0]["properties"]["EventID"]);
    }

    [Fact]
    public void SqsGetsTheBase64EventAsOneMessage()
    {
        // UseAmazonSQS is left on here, so the recorded path is the QueueUrl taken from the SQS
        // request body.
        JObject sent = Assert.Single(_scene.Send(() => AnalyticsManager.SendRankUpEvent(2)));
        Assert.Equal("Rank_Up", (string)sent["event"]);
        Assert.Equal(_scene.SQS.QueueURL, _scene.Server.Received.Last().Path);
    }

    [Fact]
    public void PauseEndsTheSessionAndOnlyALongPauseStartsANewOne()
    {
        JObject end = Assert.Single(_scene.Send(() => _scene.Analytics.SendMessage("OnApplicationPause", true)));
        Assert.Equal("Session_End", (string)end["event"]);
        Assert.Equal(JTokenType.Integer, end["properties"]["SessionLength"].Type);
        int session = (int)end["properties"]["SessionNumber"];

        // A short pause and resume sends nothing and keeps the session: the same SessionNumber,
        // and an EventID one past the end event's.
        Assert.Empty(_scene.Send(() => _scene.Analytics.SendMessage("OnApplicationPause", false), 0));
        JToken continued = _scene.Send(AnalyticsManager.SendMergeMadeEvent)[0]["properties"];
        Assert.Equal(session, (int)continued["SessionNumber"]);
        Assert.Equal((int)end["properties"]["EventID"] + 1, (int)continued["EventID"]);

        _scene.Send(() => _scene.Analytics.SendMessage("OnApplicationPause", true));
        // Backdating the private static _sessionEndDate by MaxSecondsSessionPause makes the pause
        // look at least that long. Resuming must then start a new session, with EventID back at 0
        // and SessionNumber up by one.
        AnalyticsScene.SetField(typeof(AnalyticsManager), "_sessionEndDate", DateTime.Now.AddSeconds(-AnalyticsManager.MaxSecondsSessionPause));
        JObject start = Assert.Single(_scene.Send(() => _scene.Analytics.SendMessage("OnApplicationPause", false)));
        Assert.Equal("Session_Start", (string)start["event"]);
        Assert.Equal(0, (int)start["properties"]["EventID"]);
        Assert.Equal(session + 1, (int)start["properties"]["SessionNumber"]);
        // ShowInterstitial raises AdShown at once; the first ad of the new session is expected to
        // carry Ad_Number 1.
        Assert.Equal(1, (int)_scene.Send(IronSourceManager.ShowInterstitial)[0]["properties"]["Ad_Number"]);

        // Quitting is expected to end the session just as a pause does.
        JObject quit = Assert.Single(_scene.Send(() => _scene.Analytics.SendMessage("OnApplicationQuit")));
        Assert.Equal("Session_End", (string)quit["event"]);
    }
}
