/*
 * Keeps a TextMeshPro label showing the localized string for key, passed through func when one is
 * set. On Start it subscribes to SimpleLocalization so every language change resets both font and
 * text, and OnDestroy unsubscribes it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
[RequireComponent(typeof(TextMeshProUGUI))]
public class LocalizationText : MonoBehaviour
{
    private TextMeshProUGUI textComponent = null;
    public string key;

    /// <summary>
    /// Optional transform applied to the looked-up string before display; when null the looked-up
    /// text is shown as is.
    /// </summary>
    public Func<string,string> func;
    private bool waitUpdate = false;

    [Serializable]
    public struct LocalizationFontSetting
    {
        public float fontSize;
        public float charSpace;
    }

    public LocalizationFontSetting[] fontSetting;
    
    void Start ()
    {
        textComponent = GetComponent<TextMeshProUGUI>();
        // Subscribing before checking IsLoad covers both orders: if loading already finished the
        // text is set now, otherwise the SetLanguage call at the end of loading reaches this
        // listener.
        SimpleLocalization.Instance.AddListener(OnLanguageChange);
        if (SimpleLocalization.Instance.IsLoad)
        {
            OnLanguageChange(SimpleLocalization.Instance.Language);
        }
    }

    void OnDestroy()
    {
        SimpleLocalization.RemoveListener(OnLanguageChange);
    }

    void OnLanguageChange(SystemLanguage language)
    {
        textComponent.font = SimpleLocalization.Instance.GetFont();
        textComponent.text = ( func == null ? SimpleLocalization.Instance.GetText(key) : func(SimpleLocalization.Instance.GetText(key)));
    }

    public void UpdateText()
    {
        // waitUpdate stops repeated calls from starting a second WaitLoad coroutine while one is
        // still polling; the coroutine clears it once the text is written.
        if(!waitUpdate)
        {
            waitUpdate =true;

            StartCoroutine(WaitLoad());
        }
    }

    IEnumerator WaitLoad()
    {
        while (!SimpleLocalization.Instance.IsLoad)
        {
            yield return null;
        }
        textComponent.text = (func == null ? SimpleLocalization.Instance.GetText(key) : func(SimpleLocalization.Instance.GetText(key)));
        waitUpdate= false;
    }
}
