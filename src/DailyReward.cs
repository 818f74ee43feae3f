using UnityEngine;
using UnityEngine.UI;

public enum BonusType
{
    BOMBS,
    COINS,
    SHOOTER,
}

public class DailyRewardUI : MonoBehaviour
{
    public GameObject outline;
    public GameObject claim;
    
    public RectTransform dailyRewardBG;
    public Vector2 defultSize = new Vector2(190 , 220);
    public Vector2 claimSize = new Vector2(190 , 285);
    public BonusType rewardType;
    public int value;

    public Button button;

    public Transform glowAnimTransf;

    /// <summary>
    /// Shrinks the card to the unclaimed size and moves the glow down to match.
    /// </summary>
    public void ClaimDisable()
    {
        dailyRewardBG.sizeDelta = defultSize;
        button.interactable = false;
        claim.SetActive(false);

        if (glowAnimTransf != null)
        {
            glowAnimTransf.localPosition = new Vector3(0, -17.4f, 0);
        }
    }

    public void OpenOutline()
    {
        outline.gameObject.SetActive(true);
    }

    public void ClaimEnable()
    {
        dailyRewardBG.sizeDelta = claimSize;
        button.interactable = true;
        claim.SetActive(true);

        if(glowAnimTransf != null)
        {
            glowAnimTransf.localPosition = new Vector3(0, 0.9f, 0);
        }
    }


    public void GetReward()
    {
        ClaimDisable();
        // The claim state is stored under the object's name, so every reward object needs a unique
        // name.
        PlayerPrefs.SetInt(name, 0);
        // Hides the panel two levels up before the bonus panel opens.
        transform.parent.parent.gameObject.SetActive(false);
        GM.Instance.OpenBonusPanel("Daily Bonus", rewardType, value);
    }

}
