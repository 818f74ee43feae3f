/*
 * Counts a coin display up to a target in steps while an animation and a sound play. Play sets the
 * start, the target and the step size, and Update adds one step every interval seconds, capped at
 * target. UpdateCoinsText shows the current count, and OnUpdateTextEnd replays the animation until
 * the shown number equals target, then stops the sound.
 */
using UnityEngine;
using TMPro;
public class DoubleCoinsAnim : MonoBehaviour
{
    public int target;
    public int now;
    public float interval;
    public TextMeshProUGUI text;
    public Animator anim;
    [SerializeField]
    private bool play;
    float timeCount;
    public int nowText;
    public AudioSource audioSource;
    public int addValue;

    public void Play(int now , int target)
    {
        play = true;
        this.now = now;
        this.target = target;
        // The step makes the count take about two seconds: a gap of 300 with interval 0.02 gives
        // 6, which is over 2, so the step is 3. Smaller gaps step by 1.
        if ((target - now) * interval > 2)
        {
            addValue = ((int)((target - now) * interval / 2));
        }
        else
        {
            addValue = 1;
        }

        nowText = now;

        audioSource.Play();
        anim.Play("FinalCoinsHint", 0, 0.01f);
    }

    [ContextMenu("Play")]
    public void Play()
    {
        play = true;
        anim.Play("FinalCoinsHint", 0, 0.01f);
    }

    public void UpdateCoinsText()
    {
        nowText = now;
        text.SetText(nowText.ToString());
    }

    public void OnUpdateTextEnd()
    {
        if (nowText != target)
        {
            anim.Play("FinalCoinsHint", 0, 0.01f);
        }
        else
        {
            audioSource.Stop();
        }
    }

    void Update()
    {
        if (play && now < target)
        {
            timeCount += Time.deltaTime;
            if(timeCount > interval)
            {
                timeCount -= interval;
                now += addValue;
                if(now > target)
                {
                    now = target;
                }
            }
        }
    }

    private void OnEnable()
    {
        anim.Play("New State");
    }

    private void OnDisable()
    {
        audioSource.Stop();
        play = false;
    }
}
