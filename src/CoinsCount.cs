using UnityEngine;
using TMPro;

public class CoinsCount : MonoBehaviour
{
    public Animator anim;
    public TextMeshProUGUI coinsText;
    public bool update;

    public int value;
    int animHash;
    void Start()
    {
        animHash = Animator.StringToHash("CoinsUP");
    }

    /// <summary>
    /// Every call keeps its value; while the animation runs it is not restarted, and
    /// UpdateCoinsText shows the latest value.
    /// </summary>
    public void UpdateValueByAnim(int s)
    {
        value = s;
        if (!update)
        {
            update = true;
            anim.Play(animHash, 0, 0);
        }
    }

    /// <summary>
    /// Expected to be called from an animation event in the CoinsUP clip.
    /// </summary>
    public void UpdateCoinsText()
    {
        coinsText.text = value.ToString();
        update = false;
    }
}
