/*
 * Daily login rewards. On a new day, DailyReward.Init advances the day index in a cycle, marks
 * that day claimable under a PlayerPrefs key named after its UI object, resets task progress and
 * opens the panel. It then sets each day's UI claimable or not from its key and outlines the
 * current day. DailyRewardUI.GetReward clears its key, hides the panel two levels up and opens
 * GM's bonus panel with its reward.
 */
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

    public void ClaimDisable()
    {
        dailyRewardBG.sizeDelta = defultSize;
        button.interactable = false;
        claim.SetActive(false);

        // glowAnimTransf is optional; the glow sits lower in the unclaimable layout than in the
        // claimable one.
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
        PlayerPrefs.SetInt(name, 0);
        // Expects the panel root to be the grandparent of this reward item.
        transform.parent.parent.gameObject.SetActive(false);
        GM.Instance.OpenBonusPanel("Daily Bonus", rewardType, value);
    }

}

/// <summary>
/// Login rewards, one a day, starting over after the last. Init runs through GM.callByInit, after
/// the tasks are loaded.
/// </summary>
public class DailyReward : MonoBehaviour
{
    const string k_strDate = "DAILY_REWARD_DATE";
    const string k_strDay = "DAILY_REWARD_DAY";
    public DailyRewardUI[] days;
    public GameObject panel;
    public Task_DailyLogin loginTask;

    public void Init()
    {
        string today = System.DateTime.Now.ToString("yyyyMMdd");
        // The default of -1 makes the first new day index 0; with 7 days, day 6 wraps back to 0.
        int day = PlayerPrefs.GetInt(k_strDay, -1);
        if (PlayerPrefs.GetString(k_strDate) != today)
        {
            // A new day makes the next reward claimable until GetReward sets it back to 0.
            day = (day + 1) % days.Length;
            PlayerPrefs.SetString(k_strDate, today);
            PlayerPrefs.SetInt(k_strDay, day);
            PlayerPrefs.SetInt(days[day].name, 1);
            GM.Instance.taskManager.ResetProgress();
            panel.SetActive(true);
        }
        for (int i = 0; i != days.Length; i++)
        {
            if (PlayerPrefs.GetInt(days[i].name) == 1)
            {
                days[i].ClaimEnable();
            }
            else
            {
                days[i].ClaimDisable();
            }
        }
        days[day].OpenOutline();
        loginTask.UpdateProgress(1);
    }
}
