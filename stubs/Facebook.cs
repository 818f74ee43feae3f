// Stand-in for the Facebook Unity SDK: no login on this machine, so calls answer at once with an error; app events are recorded.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IAccessTokenRefreshResult : IResult { }

    public interface IAppLinkResult : IResult { }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    class ErrorResult : IAccessTokenRefreshResult, IAppLinkResult
    {
        public ErrorResult(string call)
        {
            Error = call + ": not logged in to Facebook on this machine";
            RawResult = MiniJSON.Json.Serialize(new Dictionary<string, object> { { "error", Error } });
        }
        public string Error { get; }
        public string RawResult { get; }
        public bool Cancelled { get { return false; } }
    }

    public static class FB
    {
        public static readonly List<string> events = new List<string>();
        public static string AppId { get; set; } = "YOUR_FACEBOOK_APP_ID";

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            // The event is only recorded by name and printed, whereas the SDK sends it to
            // Facebook.
            events.Add(logEvent);
            Debug.Log("[FB] app event " + logEvent + " " + valueToSum + " " + MiniJSON.Json.Serialize(parameters));
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            // The callback gets an error before this method returns, whereas the SDK answers
            // later, with the link data when there is any.
            callback?.Invoke(new ErrorResult("GetAppLink"));
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                callback?.Invoke(new ErrorResult("RefreshCurrentAccessToken"));
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                callback?.Invoke(new ErrorResult("FetchDeferredAppLinkData"));
            }
        }
    }

    public static class Constants
    {
        public static bool IsMobile
        {
            get
            {
                var p = Application.platform;
                return p == RuntimePlatform.Android || p == RuntimePlatform.IPhonePlayer;
            }
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj) { return Newtonsoft.Json.JsonConvert.SerializeObject(obj); }
    }
}

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        public string Status { get; protected set; }

        protected abstract void GetGui();

        void OnGUI() { GetGui(); }

        protected bool Button(string label) { return GUILayout.Button(label); }

        protected void HandleResult(IResult result)
        {
            // A null result throws here, whereas the SDK example reports it as a null response.
            Status = (!string.IsNullOrEmpty(result.Error) ? "Error - " + result.Error
                : result.Cancelled ? "Cancelled" : "Success") + " " + result.RawResult;
            LogView.AddLog(Status);
        }
    }

    public static class LogView
    {
        public static readonly List<string> lines = new List<string>();

        public static void AddLog(string log)
        {
            lines.Add(log);
            Debug.Log("[LogView] " + log);
        }
    }
}
