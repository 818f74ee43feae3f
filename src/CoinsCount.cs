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
    /// Calls made while the animation is running are ignored until UpdateCoinsText clears the flag.
    /// </summary>
    public void UpdateValueByAnim(int s)
    {
        if (!update)
        {
            update = true;
            value = s;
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
