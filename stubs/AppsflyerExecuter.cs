// Stand-in for the AppsFlyer attribution SDK (it cannot be had here): it keeps the events that the
// game sends to it and delivers attribution data when the host hands it some.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JellyTools.Appsflyer
{
    public class AppsflyerExecuter : MonoBehaviour
    {
        public static AppsflyerExecuter instance;
        public static event Action<string> GotAttributionData;

        public readonly List<KeyValuePair<string, Dictionary<string, string>>> SentEvents =
            new List<KeyValuePair<string, Dictionary<string, string>>>();
        private readonly string _appsFlyerId = Guid.NewGuid().ToString("N");

        private void Awake()
        {
            instance = this;
        }

        public string GetAppsFlyerID()
        {
            return _appsFlyerId;
        }

        public void SendEvent(string eventName, Dictionary<string, string> eventValues)
        {
            SentEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
        }

        public static void DeliverAttributionData(string data)
        {
            GotAttributionData?.Invoke(data);
        }
    }
}
