// Stand-in for Unity's services: Time, Screen, Input, Application, PlayerPrefs (a file), Debug,
// Resources, WWW on local files, Texture2D with a real PNG, GUILayout, Social (a local platform)
// and the Android Java bridge (no device here: calls are printed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime = 1 / 60f;
        public static float time;
        public static int frameCount;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Escape, Space, Return }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int i) { return touches[i]; }
        public static bool GetKeyDown(KeyCode k) { return keys.Contains(k); }
        /// <summary>Host: the touches and key presses of the next frame.</summary>
        public static void SetTouches(params Touch[] t) { touches = t; }
        public static void PressKey(KeyCode k) { keys.Add(k); }
        internal static void EndFrame() { touches = new Touch[0]; keys.Clear(); }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Chinese, Dutch, English, French, German, Italian, Japanese, Korean,
        Portuguese, Russian, Spanish, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// This is fixed to Android, so code that branches on the platform takes its Android path
        /// on the host PC.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PersistentData");
        public static string streamingAssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
        public static string version = "1.0";
        /// <summary>The device's language: the machine's culture (Mono's comes from LANG), by its language, Chinese by its script.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                for (var c = CultureInfo.CurrentCulture; c.Name != ""; c = c.Parent)
                    if (Enum.TryParse(c.EnglishName.Replace(" (", "").Replace(")", ""), out language)) return language;
                return SystemLanguage.Unknown;
            }
        }
        /// <summary>
        /// This only logs the address; Unity opens it in a browser or another app.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceModel = "Host PC";
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Kept in a file in persistentDataPath, written on each set.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data = new Dictionary<string, string>();
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Reload()
        {
            data = new Dictionary<string, string>();
            if (System.IO.File.Exists(File))
                foreach (var line in System.IO.File.ReadAllLines(File))
                {
                    int i = line.IndexOf('\t');
                    if (i > 0) data[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
                }
        }
        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, data.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n")));
        }
        /// <summary>
        /// Values are kept as text without their type, so GetInt reads a key set by SetString if it
        /// parses as a number, and GetString returns an int's digits; Unity returns the default
        /// when the stored type differs.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { string v; int r; return data.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : defaultValue; }
        public static void SetInt(string key, int value) { data[key] = value.ToString(); Save(); }
        public static string GetString(string key, string defaultValue = "") { string v; return data.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { data[key] = value; Save(); }
        public static void DeleteAll() { data.Clear(); Save(); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        /// <summary>Host: puts an asset where Resources.Load finds it.</summary>
        public static void Register(string path, Object asset) { registry[path] = asset; }
        public static T Load<T>(string path) where T : Object { Object o; registry.TryGetValue(path, out o); return o as T; }
    }

    /// <summary>Reads a local file (plain path or file://).</summary>
    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// The file is read at once in the constructor, so text or error is set before any wait;
        /// Unity's WWW loads in the background and needs isDone or a yield. Only local paths work
        /// here: an http address just sets error to the file error.
        /// </summary>
        public WWW(string url)
        {
            var path = url.StartsWith("file://") ? url.Substring(7) : url;
            try { text = System.IO.File.ReadAllText(path); }
            catch (Exception e) { error = e.Message; }
        }
    }

    public class Texture2D : Object
    {
        public int width, height;
        byte[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new byte[width * height * 4]; }
        /// <summary>Nothing is rendered here, so the screen reads as blank pixels.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { Array.Clear(pixels, 0, pixels.Length); }
        public void Apply() { }
        public byte[] EncodeToPNG()
        {
            using (var ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
    }

    public static class GUILayout
    {
        /// <summary>True in the OnGUI where the host clicks this label (Engine.ClickGUI).</summary>
        public static bool Button(string text, params object[] options) { return Engine.guiClick == text; }
    }

    /// <summary>A local game platform: sign-in answers signInSucceeds; the best score per board is kept.</summary>
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public IUserProfile[] friends { get { return new IUserProfile[0]; } }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = signInSucceeds;
                Debug.Log("[Social] sign-in " + (authenticated ? "succeeded" : "failed"));
                callback(authenticated);
            }
            public void LoadFriends(Action<bool> callback) { callback(true); }
        }
        public static bool signInSucceeds = true;
        public static readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        static LocalUser user = new LocalUser();
        public static ILocalUser localUser { get { return user; } }
        /// <summary>Host: signs the user out again, as a new start of the player.</summary>
        public static void SignOut() { user.authenticated = false; }
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok) { long best; boards.TryGetValue(board, out best); boards[board] = Math.Max(best, score); }
            callback(ok);
        }
        public static void ShowLeaderboardUI()
        {
            Debug.Log("[Social] leaderboards: " + (boards.Count == 0 ? "empty" : string.Join(", ", boards.Select(b => b.Key + " best " + b.Value))));
        }
        public static void LoadAchievements(Action<IAchievement[]> callback) { callback(new IAchievement[0]); }
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback(new IAchievementDescription[0]); }
    }

    /// <summary>No Android device here: each call is printed.</summary>
    public class AndroidJavaObject
    {
        protected string className;
        public AndroidJavaObject(string className) { this.className = className; }
        /// <summary>
        /// This builds T through its constructor that takes one string, the class and field name
        /// joined, instead of reading a Java static field; a T without such a constructor throws.
        /// </summary>
        public T GetStatic<T>(string fieldName) { return (T)Activator.CreateInstance(typeof(T), className + "." + fieldName); }
        public void Call(string methodName, params object[] args) { Debug.Log("[Android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { }
    public interface IAchievement { }
    public interface IAchievementDescription { }
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        IUserProfile[] friends { get; }
        void Authenticate(Action<bool> callback);
        void LoadFriends(Action<bool> callback);
    }
}
