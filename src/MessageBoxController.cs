/*
 * Shows the panel and sets its two TextMeshPro labels to the given title and body text.
 */
using UnityEngine;
using TMPro;

public class MessageBoxController : MonoBehaviour
{
    public GameObject panel;
    public TextMeshProUGUI title;
    public TextMeshProUGUI text;

    public void ShowMsgBox(string title, string text)
    {
        panel.SetActive(true);
        this.title.SetText(title);
        this.text.SetText(text);
    }
}
