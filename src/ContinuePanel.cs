/*
 * Countdown panel that drains a fill bar over time seconds and invokes countEndEvent when the
 * count runs out, unless a reward click halts it. OnEnable resets the timer, bar and button and
 * hides the skip control, which appears after two seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;





public class ContinuePanel : MonoBehaviour
{

    public Image progress;
    public float time;
    public float animSpeed;
    public GameObject skipgo;
    public UnityEvent countEndEvent;
    public Button continueButton;
    void OnEnable()
    {
        count = time;
        progress.fillAmount = 1;
        breakTimeCount = false;
        continueButton.interactable = true;
        skipgo.SetActive(false);
    }


    private bool breakTimeCount;
    public void BreakTimeCountOnClickReward()
    {
        breakTimeCount = true;
    }
    float count;
    void Update()
    {
        if (breakTimeCount)
            return;
        count -= Time.deltaTime;
        if (count < 0)
        {
            countEndEvent.Invoke();
        }
        else
        {
            progress.fillAmount = count / time;
        }
        if(!skipgo.activeSelf)
        {
            if (time - count > 2)
                skipgo.SetActive(true);
        }
        // Pulses the bar's scale between 1 and 1.1, because (sin + 1) * 0.5 spans 0 to 1.
        progress.transform.localScale =
            Vector3.one + Vector3.one * 0.1f * (Mathf.Sin(Time.time * animSpeed) + 1 )* 0.5f;
    }
}
