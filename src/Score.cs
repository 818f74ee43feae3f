/*
 * Shows a score through an animation. UpdateScoreByAnim stores the value and starts ScoreUP only
 * when none is running. An animation event then calls UpdateScoreText, which writes the latest
 * value and rearms the flag, so updates made during the animation merge into one.
 */
using UnityEngine;
using TMPro;

public class Score : MonoBehaviour
{
    public Animator anim;
    public TextMeshProUGUI scoreText;
    private int animHash;
    public bool update;
    public int value;

    private void Start()
    {
        animHash = Animator.StringToHash("ScoreUP");
    }

    public void UpdateScoreByAnim(int s)
    {
        value = s;
        if (!update)
        {
            update = true;
            anim.Play(animHash, 0, 0f);
        }
    }
    //动画调用
    public void UpdateScoreText()
    {
        scoreText.text = value.ToString();
        update = false;
    }
}
