// Stand-in for the analytics SDKs (Unity Analytics, Firebase, Umeng, AppsFlyer): each call prints, each event is recorded.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static readonly List<string> events = new List<string>();
        /// <summary>
        /// Returns nothing, whereas Unity's AnalyticsEvent.Custom returns an AnalyticsResult
        /// telling whether the event was accepted.
        /// </summary>
        public static void Custom(string customEventName, IDictionary<string, object> eventData = null)
        {
            events.Add(customEventName);
            Debug.Log("[UnityAnalytics] " + customEventName + " " + JsonConvert.SerializeObject(eventData));
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<string> events = new List<string>();
        public static void LogEvent(string name)
        {
            events.Add(name);
            UnityEngine.Debug.Log("[Firebase] " + name);
        }
    }
}

namespace Umeng
{
    public static class Analytics
    {
        public static readonly List<string> events = new List<string>();
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            UnityEngine.Debug.Log("[Umeng] start " + appKey + " " + channelId);
        }
        public static void Event(string eventId)
        {
            events.Add(eventId);
            UnityEngine.Debug.Log("[Umeng] " + eventId);
        }
    }

    public static class GA
    {
        public static readonly List<string> events = new List<string>();
        public static void StartLevel(string level)
        {
            events.Add(level);
            UnityEngine.Debug.Log("[Umeng] start level " + level);
        }
    }
}

public static class AppsFlyer
{
    public static readonly List<string> events = new List<string>();
    public static void setAppsFlyerKey(string key) { UnityEngine.Debug.Log("[AppsFlyer] key " + key); }
    public static void setAppID(string appId) { UnityEngine.Debug.Log("[AppsFlyer] app id " + appId); }
    public static void init(string key, string callbackObjectName)
    {
        UnityEngine.Debug.Log("[AppsFlyer] init " + key + ", callbacks to " + callbackObjectName);
    }
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        events.Add(eventName);
        UnityEngine.Debug.Log("[AppsFlyer] " + eventName + " " + JsonConvert.SerializeObject(eventValues));
    }
}
