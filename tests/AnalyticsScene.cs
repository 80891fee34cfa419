/*
 * Shared xUnit fixture that builds the analytics scene once for every test in the "analytics"
 * collection. It creates an AppsFlyer object, then an inactive Analytics object whose SQSExample
 * and AnalyticsEventSender are pointed at a local EventsServer before activation. Tests drive it
 * through Send, which runs an action, pumps MonoBehaviour.RunFrame until the server has the
 * expected number of new messages, and decodes them from base64 JSON. RunFrames pumps frames for a
 * fixed time. RawServer is a separate TCP listener for cases the events server cannot produce: a
 * request that hangs and an error status.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AWSSDK.Examples;
using JellyTools.Appsflyer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every class marked Collection("analytics") shares one AnalyticsScene instance, and xUnit runs
/// the tests of a collection one at a time. Those tests therefore see each other's changes to the
/// sender and to the server's received list.
/// </summary>
[CollectionDefinition("analytics")]
public class AnalyticsCollection : ICollectionFixture<AnalyticsScene>
{
}

/// <summary>
/// The analytics object loaded once, as the game's scene does, with the events server stand-in.
/// </summary>
public class AnalyticsScene : IDisposable
{
    public readonly EventsServer Server = new EventsServer();
    public readonly GameObject Analytics = new GameObject("Analytics");
    public readonly AnalyticsEventSender Sender;
    public readonly SQSExample SQS;
    /// <summary>
    /// Field initializers run before the constructor body activates the sender, so this holds the
    /// number stored before this run's session start.
    /// </summary>
    public readonly int SessionNumberBefore = PlayerPrefs.GetInt("SessionNumber", 0);
    public readonly List<JObject> StartEvents;

    public AnalyticsScene()
    {
        new GameObject("AppsFlyer").AddComponent<AppsflyerExecuter>();
        Analytics.SetActive(false);
        SQS = Analytics.AddComponent<SQSExample>();
        SQS.ServiceURL = Server.Url;
        SQS.QueueURL = Server.Url + "000000000000/analytics-events";
        Sender = Analytics.AddComponent<AnalyticsEventSender>();
        Sender.gameID = "MergeBalls";
        Sender.eventsURL = Server.Url + "events";
        Sender.debugEventURL = Server.Url + "events/debug";
        Sender.SQS = SQS;
        SetField(Sender, "_timeout", 5f);
        SetField(Sender, "_maxRetryAmount", 2);
        // Activation wakes both components; the single message that Send waits for is kept as
        // StartEvents.
        StartEvents = Send(() => Analytics.SetActive(true));
    }

    public static void SetField(object target, string name, object value)
    {
        // A Type target means a static field of that type, set with a null instance. Any other
        // target means an instance field of the object's runtime type.
        Type type = target as Type ?? target.GetType();
        type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic)
            .SetValue(target is Type ? null : target, value);
    }

    /// <summary>
    /// Runs the action, then frames until count more messages reached the server (for none, half a
    /// second of frames); returns the new ones decoded.
    /// </summary>
    public List<JObject> Send(Action action, int count = 1)
    {
        int before = Server.Received.Count;
        action();
        Stopwatch clock = Stopwatch.StartNew();
        // Waits up to 10 seconds for count new messages. With count 0 it still waits for one
        // message, for up to 0.5 s, so an unexpected send is caught. Example: with 4 received
        // before and count 1, the loop stops once 5 are received.
        while (clock.Elapsed.TotalSeconds < (count == 0 ? 0.5 : 10) && Server.Received.Count < before + Math.Max(count, 1))
        {
            MonoBehaviour.RunFrame();
            Thread.Sleep(10);
        }
        // Skip(before) returns every new message, which can be more than count if extra ones
        // arrived; each body is base64 of UTF-8 JSON.
        return Server.Received.Skip(before)
            .Select(message => JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(message.Body))))
            .ToList();
    }

    public static void RunFrames(double seconds)
    {
        for (Stopwatch clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < seconds; Thread.Sleep(10))
        {
            MonoBehaviour.RunFrame();
        }
    }

    public void Dispose()
    {
        Server.Dispose();
    }
}

/// <summary>
/// A server on a free loopback port that counts connections and answers each with the given text,
/// or never answers when it is null.
/// </summary>
public sealed class RawServer : IDisposable
{
    /// <summary>
    /// Port 0 lets the OS pick a free port, which Url reads back from LocalEndpoint.
    /// </summary>
    private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
    private int _connections;

    public RawServer(string answer)
    {
        _listener.Start();
        Task.Run(async () =>
        {
            // Loops until Stop makes AcceptTcpClientAsync throw, which ends the background task.
            while (true)
            {
                TcpClient client = await _listener.AcceptTcpClientAsync();
                // Interlocked is used because the test thread reads the count while this task
                // writes it.
                Interlocked.Increment(ref _connections);
                // With a null answer the connection is counted but left open with nothing written,
                // so the client's request hangs until its own timeout.
                if (answer != null)
                {
                    NetworkStream stream = client.GetStream();
                    // Only the request line is read before the fixed answer is written; the rest
                    // of the request is ignored.
                    await new StreamReader(stream).ReadLineAsync();
                    await stream.WriteAsync(Encoding.ASCII.GetBytes(answer));
                    client.Close();
                }
            }
        });
    }

    public string Url => "http://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port + "/events";

    public int Connections => _connections;

    public void Dispose()
    {
        _listener.Stop();
    }
}
