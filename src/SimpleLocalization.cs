/*
 * Lazily created singleton that loads per-language string tables from XML files and tells
 * listeners when the active language changes. The first access to Instance creates it from the
 * "SimpleLocalization" Resources prefab and calls Load. If the versioned folder under
 * persistentDataPath exists, Load parses each file into m_textDict, keyed by the SystemLanguage
 * named in the file name, then sets IsLoad and applies the device language. Otherwise it copies
 * the languages listed in LanguageConfig.xml from StreamingAssets into that folder and calls Load
 * again once every copy has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using TMPro;

public class SimpleLocalization : MonoBehaviour
{
    [Serializable]
    public class FontInfo
    {
        public TMP_FontAsset font;
        public SystemLanguage Language;
    }

    public List<FontInfo> fontList;

    /// <summary>
    /// 单例
    /// </summary>
    private static SimpleLocalization m_instance = null;
    /// <summary>
    /// Any caller's first access creates the object, but IsLoad can still be false while the
    /// StreamingAssets copy runs, so callers such as LocalizationText check it or wait for it.
    /// </summary>
    public static SimpleLocalization Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = Instantiate(Resources.Load<GameObject>("SimpleLocalization")).GetComponent<SimpleLocalization>();
                m_instance.Load();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// 	是否已经加载完成
    /// </summary>
    private bool m_isLoad =false;
    public bool IsLoad
    {
        get
        {
         return    m_isLoad;
        }
    }

    /// <summary>
    /// 当前选用的语言
    /// </summary>
    private SystemLanguage m_language = SystemLanguage.English;
    /// <summary>
    /// 当前选用的语言
    /// </summary>
    public SystemLanguage Language
    {
        get
        {
            return m_language;
        }
    }

    /// <summary>
    /// 各语言的文本
    /// </summary>
    private Dictionary<SystemLanguage, Dictionary<string, string>> m_textDict;
    /// <summary>
    /// 游戏默认的语言
    /// </summary>
    public SystemLanguage k_defaultLanguage = SystemLanguage.English;

    public void AddListener(Action<SystemLanguage> listener)
    {
        m_languageListener += listener;

    }
    /// <summary>
    /// Does not create the localizer: a destroyed one calls no listener.
    /// </summary>
    public static void RemoveListener(Action<SystemLanguage> listener)
    {
        if (m_instance != null)
        {
            m_instance.m_languageListener -= listener;
        }
    }
    /// <summary>
    /// Invoked by SetLanguage with the newly selected language.
    /// </summary>
    private event Action<SystemLanguage> m_languageListener;

    private List<string> m_languageList = new List<string>();

    public TMP_FontAsset GetFont()
    {
        return GetFont(m_language);
    }
    /// <summary>
    /// A language without a text table falls back to k_defaultLanguage. The method then returns the
    /// font of the first fontList entry for that language, or null when no entry matches.
    /// </summary>
    public TMP_FontAsset GetFont(SystemLanguage language)
    {
        SystemLanguage handleLanguage = language;
        if (!m_textDict.ContainsKey(handleLanguage))
        {
            handleLanguage = this.k_defaultLanguage;
        }
        foreach (FontInfo info in fontList)
        {
            if (info.Language == handleLanguage)
            {
                return info.font;
            }
        }
        return null;
    }

    /// <summary>
    /// Stores the language without checking that a table exists for it; lookups then take the
    /// default-language fallback.
    /// </summary>
    public void SetLanguage(SystemLanguage language)
    {
        Debug.Log("[Localization] 切换 语言到" + language.ToString());
        m_language = language;
        if (m_languageListener != null)
        {
            m_languageListener(m_language);
        }
    }

    public string GetText(string key)
    {
        return GetText(key, m_language);
        
    }

    /// <summary>
    /// Tries the requested language's table, then the default language's. A key missing from the
    /// chosen table leaves text as null through TryGetValue's out parameter, while having neither
    /// table returns string.Empty.
    /// </summary>
    public string GetText(string key, SystemLanguage language)
    {
        Dictionary<string, string> languageDict = null;
        if (m_textDict.TryGetValue(language, out languageDict) || m_textDict.TryGetValue(this.k_defaultLanguage, out languageDict))
        {
            string text = string.Empty;
            languageDict.TryGetValue(key, out text);
            return text;
        }
        else
        {
            return string.Empty;
        }
    }

   private void Load()
    {
        // The path contains the app version, so each version reads its own copied files; version
        // 1.2 reads from "/v1.2/Localization/".
        string path = Application.persistentDataPath + "/v" + Application.version + "/Localization/";
        Debug.Log("[Localization] 读取路径" + path);
        if (Directory.Exists(path))
        {
            m_textDict = new Dictionary<SystemLanguage, Dictionary<string, string>>();
            DirectoryInfo directory = new DirectoryInfo(path);
            FileInfo[] files = directory.GetFiles("*", SearchOption.AllDirectories);
            Debug.Log(files.Length);
            for (int i = 0; i < files.Length; i++)
            {
                // Unity .meta files sit beside the XML files and are skipped.
                if (files[i].Name.EndsWith(".meta"))
                {
                    continue;
                }
                try
                {
                    Debug.Log("Name:" + files[i].Name);
                    XmlDocument document = new XmlDocument();
                    // Setting XmlResolver to null stops the document from fetching external
                    // entities or DTDs while loading.
                    document.XmlResolver = null;
                    document.Load(path + files[i].Name);
                    Dictionary<string, string> languageDict = null;
                    // The text before the first dot must be a SystemLanguage name, so
                    // "English.xml" becomes SystemLanguage.English. A file that fails to load or
                    // parse is logged by the catch and skipped, and the other languages still
                    // load.
                    string languageKey = files[i].Name.Split('.')[0];
                    SystemLanguage language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), languageKey);
                    if (!m_textDict.TryGetValue(language, out languageDict))
                    {
                        languageDict = new Dictionary<string, string>();
                        m_textDict.Add(language, languageDict);
                    }
                    //解析数据
                    for (XmlNode node = document.DocumentElement.FirstChild; node != null; node = node.NextSibling)
                    {
                        // Each child of the root element becomes one entry, with its name
                        // attribute as the key and its inner text as the value. A duplicate key
                        // makes Add throw, so the rest of that file is dropped while earlier
                        // entries stay.
                        languageDict.Add((node as XmlElement).GetAttribute("name"), node.InnerText);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("[Localization] " + files[i].Name + ": " + e.Message);
                }
            }
            // Set before SetLanguage, so listeners notified by that call already see loading as
            // finished.
            m_isLoad = true;

            SetLanguage(Application.systemLanguage);
        }
        else
        {
            // Without the versioned folder, the language files are first copied out of
            // StreamingAssets.
            StartCoroutine(LoadConfig());
            Debug.Log("[Localization] 读取路径失败");
        }
    }

    IEnumerator LoadConfig()
    {
        Debug.Log("[Localization]LoadConfig");
        // LanguageConfig.xml lists one language name per child of its root element.
        // StreamingAssets is read with WWW because on some platforms, such as Android, it sits
        // inside the package where plain file APIs cannot reach it.
        WWW w = new WWW(Application.streamingAssetsPath + "/LanguageConfig.xml");
        yield return w;
        if (string.IsNullOrEmpty(w.error))
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(w.text);
            for (XmlNode node = document.DocumentElement.FirstChild; node != null; node = node.NextSibling)
            {
                m_languageList.Add(node.InnerText);
            }
            // Created before the downloads start so LoadText can write into it; its existence also
            // sends the next Load down the parsing branch.
            Directory.CreateDirectory(Application.persistentDataPath + "/v" + Application.version + "/Localization/");
            foreach (string i in m_languageList)
            {
                // All listed languages download concurrently, one coroutine each.
                StartCoroutine(LoadText(i));
            }
        }
        else
        {
            Debug.Log("[Localization] LoadConfig 载入失败");
        }
    }

    IEnumerator LoadText(string languageName)
    {
        WWW w = new WWW(Application.streamingAssetsPath + "/Localization/" + languageName + ".xml");
        yield return w;
        if (string.IsNullOrEmpty(w.error))
        {
            Debug.Log("[Localization] " + w.text);
            File.WriteAllBytes(Application.persistentDataPath + "/v" + Application.version + "/Localization/" + languageName + ".xml", System.Text.Encoding.UTF8.GetBytes(w.text));
        }
        // Each coroutine removes its own name whether or not its download succeeded, so whichever
        // finishes last triggers Load.
        m_languageList.Remove(languageName);
        if (m_languageList.Count == 0)
        {
            Load();
        }
    }
}
