// Does Unity's part for the game's analytics: loads the analytics object as its scene would, runs
// frames, pauses, resumes and quits the app; then Soomla Traceback's part: reads its integrations.
using System;
using System.Reflection;
using System.Text;
using System.Threading;
using AWSSDK.Examples;
using JellyTools.Appsflyer;
using Soomla.Traceback;
using UnityEngine;

using EventsServer server = new EventsServer();

// Runs frames about 16 ms apart until the server holds count messages in total, not count new
// ones, and gives up after 600 frames, a little over ten seconds.
void RunFramesUntilReceived(int count)
{
    for (int frame = 0; server.Received.Count < count && frame < 600; frame++)
    {
        MonoBehaviour.RunFrame();
        Thread.Sleep(16);
    }
}

// The AppsFlyer object is active, so its Awake runs inside AddComponent and
// AppsflyerExecuter.instance is set before the analytics object wakes.
new GameObject("AppsFlyer").AddComponent<AppsflyerExecuter>();
GameObject analytics = new GameObject("Analytics");
// Kept inactive so that no Awake runs before the fields below are set; SetActive(true) then wakes
// the components in the order they were added.
analytics.SetActive(false);
SQSExample sqs = analytics.AddComponent<SQSExample>();
sqs.ServiceURL = server.Url;
// The queue URL points at the same local server, which records the QueueUrl from the SQS request
// body as the message's path.
sqs.QueueURL = server.Url + "000000000000/analytics-events";
AnalyticsEventSender sender = analytics.AddComponent<AnalyticsEventSender>();
sender.gameID = "MergeBalls";
sender.eventsURL = server.Url + "events";
sender.debugEventURL = server.Url + "events/debug";
sender.SQS = sqs;
// The private fields are set through reflection: a 10 second timeout and 2 retries. If a field is
// renamed, GetField returns null and SetValue throws a NullReferenceException.
typeof(AnalyticsEventSender).GetField("_timeout", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sender, 10f);
typeof(AnalyticsEventSender).GetField("_maxRetryAmount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sender, 2);
analytics.SetActive(true);
// The counts are running totals: 1 after activation, 2 after the pause, 3 after the quit.
RunFramesUntilReceived(1);

analytics.SendMessage("OnApplicationPause", true);
RunFramesUntilReceived(2);
analytics.SendMessage("OnApplicationPause", false);
// Resume and quit are sent with no frames between them, so the third message is awaited only after
// both calls.
analytics.SendMessage("OnApplicationQuit");
RunFramesUntilReceived(3);
// Destroy marks the object and its components destroyed, clears their coroutines and calls each
// component's OnDestroy.
UnityEngine.Object.Destroy(analytics);

foreach (EventsServer.Message message in server.Received)
{
    // Each body is base64 text that decodes to UTF-8 for printing.
    Console.WriteLine("received at " + message.Path + ": " + Encoding.UTF8.GetString(Convert.FromBase64String(message.Body)));
}

// Each NativeTracebackIntegration subclass must have a static non-public Instance property;
// otherwise GetProperty returns null and the call that follows throws.
foreach (Type type in typeof(AnalyticsEventSender).Assembly.GetTypes())
{
    if (type.IsSubclassOf(typeof(NativeTracebackIntegration)))
    {
        var integration = (NativeTracebackIntegration)type.GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Console.WriteLine(string.Join(" | ", "Soomla Traceback integration " + integration.GetIntegrationName(),
            integration.GetIntegrationDisplayName(), integration.GetIntegrationVersion(),
            string.Join(", ", integration.GetDependencies()),
            "iOS class '" + integration.GetiOSClassName() + "'", "Android class '" + integration.GetAndroidClassName() + "'"));
    }
}
