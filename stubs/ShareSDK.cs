// Stand-in for the ShareSDK Unity plug-in: the share editor is a panel of platform buttons; the picked platform's content is printed and shareHandler answered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;
using UnityEngine.UI;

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

    public class ShareSDK : MonoBehaviour
    {
        // How a share to the picked platform ends.
        public static ResponseState response = ResponseState.Success;
        static int lastReqID;

        public EventHandler authHandler;
        public EventHandler shareHandler;
        public EventHandler showUserHandler;

        /// <summary>
        /// Opens the editor: a button per platform not hidden in the content, named after it, that
        /// shares that platform's content, and closeShare, which cancels.
        /// </summary>
        public int ShowShareContentEditor(PlatformType platform, ShareContent content, string caption)
        {
            int reqID = ++lastReqID;
            var hidden = (string[])content.GetContent(platform)["hidePlatforms"] ?? new string[0];
            // The share editor is built as a scene object of plain buttons instead of the SDK's
            // native share menu, and each button destroys the whole panel before running its
            // action.
            var editor = new GameObject("ShareEditor");
            Action<string, Action> button = (name, call) =>
            {
                var b = new GameObject(name);
                b.transform.SetParent(editor.transform, false);
                b.AddComponent<Button>().onClick.AddListener(() => { Destroy(editor); call(); });
            };
            var offered = Enum.GetValues(typeof(PlatformType)).Cast<PlatformType>().Where(p => !hidden.Contains(((int)p).ToString())).ToList();
            foreach (var p in offered) button(p.ToString(), () => Share(reqID, p, content, caption));
            button("closeShare", () => shareHandler?.Invoke(reqID, ResponseState.Cancel, platform, new Hashtable()));
            Debug.Log("[ShareSDK] " + caption + " on " + platform + ": " + string.Join(", ", offered) + ", closeShare");
            return reqID;
        }

        void Share(int reqID, PlatformType p, ShareContent content, string caption)
        {
            var c = content.GetContent(p);
            Debug.Log("[ShareSDK] " + caption + " -> " + p + ": " + MiniJSON.jsonEncode(c));
            // The outcome comes from the static response, not from a platform: success passes back
            // the merged content, failure a stack and a message, and cancel an empty table.
            var data = response == ResponseState.Success ? c : new Hashtable();
            if (response == ResponseState.Fail)
            {
                data["stack"] = "ShareSDK.ShowShareContentEditor";
                data["msg"] = "share to " + p + " failed";
            }
            shareHandler?.Invoke(reqID, response, p, data);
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
