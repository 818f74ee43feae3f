using UnityEngine;
using Polymer;

/// <summary>
/// Interstitial and rewarded ads; once ads are removed no interstitial shows and rewards are free.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public ContinuePanel continuePanel;
    public DoubleCoinsAnim doubleCoinsAnim;

    public void ShowInterstitialAd(string id)
    {
        if (!GM.Instance.NoAds())
        {
            PolyBaseApi.showInterstitialAd(id);
        }
    }

    /// <summary>
    /// Pays when the ad is watched, counting it for UnlockByRewardAds; pays at once when ads are
    /// removed.
    /// </summary>
    void ShowRewardAd(System.Action pay)
    {
        if (GM.Instance.NoAds())
        {
            pay();
            return;
        }
        PolyBaseApi.showRewardAd(() =>
        {
            GM.Instance.playerData.RewardAds++;
            pay();
        });
    }

    /// <summary>
    /// Continue button: the countdown stops first, so it cannot end the round while the ad runs.
    /// </summary>
    public void ContinueByRewardAd()
    {
        continuePanel.BreakTimeCountOnClickReward();
        ShowRewardAd(() =>
        {
            GM.Instance.ContinueGame();
            GM.Instance.gameOverPanel.SetActive(false);
        });
    }

    /// <summary>
    /// Double button: doubles the round's coins before GM.OnEnterStartPanel banks them.
    /// </summary>
    public void DoubleCoinsByRewardAd()
    {
        ShowRewardAd(() =>
        {
            int coins = GM.Instance.m_coinsCount.value;
            GM.Instance.m_coinsCount.value = coins * 2;
            doubleCoinsAnim.Play(coins, coins * 2);
            GM.Instance.LogEvent_DoubleCoins();
        });
    }

    /// <summary>
    /// Bonus x2 button: GM.OpenBonusPanel has paid x1, so the bonus is paid once more.
    /// </summary>
    public void DoubleBonusByRewardAd()
    {
        ShowRewardAd(() =>
        {
            GM.Instance.taskManager.bonusPanel.GetBonus(1);
            GM.Instance.LogEvent_DoubleDayBonus();
        });
    }
}
