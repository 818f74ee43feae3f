/*
 * Unlocks a shooter once the player has watched at least 20 reward ads, checked each time the
 * component is enabled; otherwise it shows progress toward 20.
 */
using UnityEngine;
using TMPro;

public class UnlockByRewardAds : MonoBehaviour
{
    public TextMeshProUGUI text;
    public ShooterUI shooterUI;

    private void OnEnable()
    {
        int time = GM.Instance.playerData.RewardAds;
        // An already unlocked shooter returns early, leaving the text unchanged.
        if (GM.Instance.playerData.GetShooterUnlock(shooterUI.index))
        {
            return;
        }
        if(time >= 20)
        {
            shooterUI.UnlockShooter();
            // This disables the component, so OnEnable does not run again until it is re-enabled.
            this.enabled = false;
            Debug.Log("解锁散弹皮肤");
        }
        else
        {
            text.text = time.ToString() + "/20";
        }
    }
}
