// Stand-in for the ShareSDK Unity plug-in: the share editor prints the chosen platform's content and answers shareHandler at once.
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace cn.sharesdk.unity3d
{
    public enum ResponseState { Begin, Success, Fail, Cancel }

    public enum PlatformType
    {
        Facebook = 1, Twitter = 2, Mail = 3, SMS = 4, WeChat = 5, Tumblr = 6,
        Instagram = 7, Line = 8, KakaoTalk = 9, KakaoStory = 10, WhatsApp = 11
    }

    public enum ContentType { Auto, Text, Image, Webpage }

    public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

    public class ShareSDK : UnityEngine.MonoBehaviour
    {
        // The platform the user picks in the editor (null: the one passed) and how the share ends.
        public static PlatformType? chosenPlatform;
        public static ResponseState response = ResponseState.Success;
        static int lastReqID;

        public EventHandler authHandler;
        public EventHandler shareHandler;
        public EventHandler showUserHandler;

        public int ShowShareContentEditor(PlatformType platform, ShareContent content, string caption)
        {
            var p = chosenPlatform ?? platform;
            var c = content.GetContent(p);
            UnityEngine.Debug.Log("[ShareSDK] " + caption + " -> " + p + ": " + MiniJSON.jsonEncode(c));
            var data = response == ResponseState.Success ? c : new Hashtable();
            if (response == ResponseState.Fail)
            {
                data["stack"] = "ShareSDK.ShowShareContentEditor";
                data["msg"] = "share to " + p + " failed";
            }
            shareHandler?.Invoke(++lastReqID, response, p, data);
            return lastReqID;
        }
    }

    public class ShareContent
    {
        readonly Hashtable fields = new Hashtable();
        readonly Dictionary<PlatformType, ShareContent> custom = new Dictionary<PlatformType, ShareContent>();

        public void SetTitle(string title) { fields["title"] = title; }
        public void SetText(string text) { fields["text"] = text; }
        public void SetUrl(string url) { fields["url"] = url; }
        public void SetImagePath(string imagePath) { fields["imagePath"] = imagePath; }
        public void SetShareType(ContentType type) { fields["type"] = type; }
        public void SetHidePlatforms(string[] platforms) { fields["hidePlatforms"] = platforms; }
        public void SetShareContentCustomize(PlatformType platform, ShareContent content) { custom[platform] = content; }

        // The base fields overlaid by the platform's customized ones.
        public Hashtable GetContent(PlatformType platform)
        {
            var h = new Hashtable(fields);
            ShareContent c;
            if (custom.TryGetValue(platform, out c))
                foreach (DictionaryEntry e in c.fields) h[e.Key] = e.Value;
            return h;
        }
    }

    public static class MiniJSON
    {
        public static string jsonEncode(object json) { return JsonConvert.SerializeObject(json, new StringEnumConverter()); }
    }
}
