using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Shows a value on its panel for showTime seconds, e.g. the score of a bomb.
/// </summary>
public class PerfectAnimController : MonoBehaviour
{
    public GameObject panel;
    public TextMeshProUGUI text;
    public float showTime = 1.5f;
    private Coroutine hide;

    public void Show(int value)
    {
        panel.SetActive(true);
        text.SetText(value.ToString());
        // A new Show restarts the time.
        if (hide != null)
        {
            StopCoroutine(hide);
        }
        hide = StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(showTime);
        panel.SetActive(false);
        hide = null;
    }
}
