/*
 * Covers the economy: shop unlocks, upgrades and bomb purchases, try-out and ad-count tanks,
 * tasks, the bonus panel with its rewarded-ad x2, the daily reward, the timed special offer and
 * in-app purchases. Tests seed PlayerPrefs before Launch to reach a given state, then check
 * PlayerData, on-screen text and saved keys, often across a Relaunch to prove the state persists.
 * Over and Round drive a game to its result screen and back home, and taps on disabled controls
 * leave a "not interactable" line in Out instead of acting.
 */
using System;
using Polymer;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopAndRewardTests : GameTest
{
    /// <summary>
    /// Shortcut to the running game's player data.
    /// </summary>
    PlayerData pd { get { return gm.playerData; } }
    /// <summary>
    /// True when the named control accepts input.
    /// </summary>
    static bool On(string name) { return Host.Find(name).GetComponent<Selectable>().interactable; }
    /// <summary>
    /// Lock mask over a tank's slot in the shop; it is active while the tank is unavailable.
    /// </summary>
    static GameObject Mask(int tank) { return GM.Instance.shooterPanel.shooterUIArray[tank].maskObject; }

    /// <summary>
    /// Plays until game over, waits up to 3 for the skip button and taps it to reach the result
    /// screen.
    /// </summary>
    void Over()
    {
        PlayUntilGameOver();
        Assert.True(WaitFor(() => Active("skip"), 3));
        Host.Tap("skip");
    }

    /// <summary>
    /// Finishes a round and returns home, tapping double first when asked, which goes through a
    /// rewarded ad.
    /// </summary>
    void Round(bool twice = false)
    {
        Over();
        if (twice) Host.Tap("double");
        Host.Tap("home");
    }

    [Fact]
    public void Shop_UnlockUpgradeChooseAndBuyBombs()
    {
        PlayerPrefs.SetInt("Coins", 2000);
        Launch();
        Host.Tap("shop");
        Host.Tap("unlockTank1");
        Host.Wait(0.1f);
        // Unlocking tank 1 costs 100 of the 2000; the counter updates after a short wait.
        Assert.Equal("1900", Text("shopCoins"));
        Assert.Equal("100", Text("priceTank1"));
        Host.Tap("tank1");
        Host.Tap("upTank1");
        Assert.Equal(1, pd.GetShooterLV(1));
        Assert.Equal("200", Text("priceTank1"));
        // After one upgrade, the second level image of the slot shows the star sprite.
        Assert.Equal(gm.shooterPanel.star, gm.shooterPanel.shooterUIArray[1].lvImage[1].sprite);
        Host.Tap("unlockBall1");
        Host.Wait(0.1f);
        Host.Tap("ball1");
        Host.Tap("upBall1");
        Host.Tap("buyBomb");
        Host.Tap("buyBomb5");
        // The two bomb buttons add 1 and 5 bombs.
        Assert.Equal("6", Text("shopBombs"));
        // 2000 minus 1250 spent leaves 750, which the home counter shows after the shop closes.
        Assert.Equal(2000 - 100 - 100 - 300 - 150 - 600, pd.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("SHOOTER_ID"));
        Assert.Equal(1, PlayerPrefs.GetInt("BALL_ID"));
        Assert.Equal(1, PlayerPrefs.GetInt("BALL_LV_1"));
        Assert.Equal(1, PlayerPrefs.GetInt("SHOOTER_UNLOCK_1"));
        Host.Tap("closeShop");
        Assert.Equal("750", Text("coins"));
    }

    [Fact]
    public void Shop_UnaffordableRefusedAndMaxLevelKept()
    {
        PlayerPrefs.SetInt("Coins", 450);
        // Seeds tank 0 one level below its cap and ball 0 at its cap.
        PlayerPrefs.SetInt("SHOOTER_LV_0", 3);
        PlayerPrefs.SetInt("BALL_LV_0", 4);
        Launch();
        Host.Tap("shop");
        Assert.False(On("buyBomb5"));
        Assert.False(On("unlockTank5"));
        Host.Tap("buyBomb5");
        Host.Tap("unlockTank5");
        // Taps on disabled buttons only log and change nothing.
        Assert.Contains("buyBomb5 is not interactable", Out);
        Assert.Equal(450, pd.Coins);
        Assert.Equal(0, pd.BombNum);
        Assert.True(Mask(5).activeSelf);
        Assert.Equal("MAX", Text("priceBall0"));
        Assert.False(On("upBall0"));
        Assert.Equal("400", Text("priceTank0"));
        // The 400 upgrade leaves 50 coins and reaches the top level, so the price turns to MAX and
        // the button disables.
        Host.Tap("upTank0");
        Assert.Equal("MAX", Text("priceTank0"));
        Assert.False(On("upTank0"));
        Assert.False(On("buyBomb"));
        Relaunch();
        Host.Tap("shop");
        Assert.Equal("MAX", Text("priceTank0"));
        Assert.False(On("upTank0"));
        // The MAX state survives a relaunch and another tap neither spends coins nor raises the
        // level.
        Host.Tap("upTank0");
        Assert.Equal(50, pd.Coins);
        Assert.Equal(4, pd.GetShooterLV(0));
    }

    [Fact]
    public void TryOut_CountsRoundsWithTank13()
    {
        Launch();
        Host.Tap("shop");
        Assert.Equal("0/3", Text("tryOutTank13"));
        Host.Tap("tank13");
        // Tank 13 can be chosen while locked as a try-out.
        Assert.Equal(13, pd.ShooterID);
        Host.Tap("closeShop");
        Round();
        Host.Tap("shop");
        Assert.Equal("1/3", Text("tryOutTank13"));
        // A round played with it raises the saved try-out count to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("tryOutTank13"));
        Assert.Equal(13, pd.ShooterID);
    }

    [Fact]
    public void TryOut_UsedUpFallsBackToTank0AndStopsCounting()
    {
        // Seeds the last free try-out with tank 13 selected.
        PlayerPrefs.SetInt("tryOutTank13", 2);
        PlayerPrefs.SetInt("SHOOTER_ID", 13);
        Launch();
        Round();
        // When the third try-out round ends, the choice falls back to tank 0 and tank 13 is masked
        // again.
        Assert.Equal(0, pd.ShooterID);
        Assert.True(Mask(13).activeSelf);
        Host.Tap("shop");
        Assert.Equal("3/3", Text("tryOutTank13"));
        Assert.True(gm.shooterPanel.shooterUIArray[0].toogle.isOn);
        Host.Tap("tank13");
        Assert.Contains("tank13 is not interactable", Out);
        Host.Tap("closeShop");
        Round();
        // Later rounds leave the count at 3 instead of going on.
        Assert.Equal(3, PlayerPrefs.GetInt("tryOutTank13"));
        Relaunch();
        Assert.Equal(0, pd.ShooterID);
        Assert.True(Mask(13).activeSelf);
    }

    [Fact]
    public void Tank12_UnlockedByTheTwentiethRewardedAd()
    {
        PlayerPrefs.SetInt("REWARD_ADS", 19);
        Launch();
        Host.Tap("shop");
        Assert.Equal("19/20", Text("adsTank12"));
        Host.Tap("tank12");
        // Tank 12 cannot be chosen before the twentieth rewarded ad.
        Assert.Equal(0, pd.ShooterID);
        Host.Tap("closeShop");
        // Doubling the round reward watches the twentieth ad, which unlocks tank 12.
        Round(true);
        Assert.Equal(20, PlayerPrefs.GetInt("REWARD_ADS"));
        Host.Tap("shop");
        Host.Wait(0.1f);
        Assert.True(pd.GetShooterUnlock(12));
        Host.Tap("tank12");
        Assert.Equal(12, pd.ShooterID);
    }

    [Fact]
    public void Tasks_ProgressRedDotAndClaim()
    {
        // Tank 1 is unlocked and selected so the round below counts toward the use-tank-1 task.
        PlayerPrefs.SetInt("SHOOTER_UNLOCK_1", 1);
        PlayerPrefs.SetInt("SHOOTER_ID", 1);
        Launch();
        var tm = gm.taskManager;
        // The daily login task is complete at launch, so the red dot and finish sprite show before
        // the list is opened.
        Assert.True(tm.redDotImage.enabled);
        Assert.Equal(tm.finishSprite, tm.buttonImage.sprite);
        Host.Tap("tasks");
        Assert.Equal("1/1", Text("progressDailyLogin"));
        Assert.Equal("0/1", Text("progressPlayOnce"));
        Assert.False(On("claimPlayOnce"));
        Host.Tap("claimDailyLogin");
        Assert.Equal("Task Bonus", Text("bonusLabel"));
        // The login task pays one bomb, and with nothing left to claim the dot and normal sprite
        // return.
        Assert.Equal(1, pd.BombNum);
        Assert.False(tm.redDotImage.enabled);
        Assert.Equal(tm.buttonSprite, tm.buttonImage.sprite);
        Host.Tap("collectX2");
        Host.Tap("closeTasks");
        Round();
        // A finished round completes play-once and brings the dot back.
        Assert.True(tm.redDotImage.enabled);
        Host.Tap("tasks");
        Assert.Equal("1/1", Text("progressPlayOnce"));
        Assert.Equal("1/3", Text("progressUseTank1"));
        Assert.False(On("claimUseTank1"));
        Host.Tap("claimPlayOnce");
        Assert.Equal("100", Text("bonusValue"));
        // Play-once pays 100 on top of the coins kept from the round.
        Assert.Equal(100 + gm.m_coinsCount.value, pd.Coins);
        Assert.False(tm.redDotImage.enabled);
    }

    [Fact]
    public void Tasks_ClaimedOrUnfinishedCannotBeClaimedAfterRelaunch()
    {
        Launch();
        Host.Tap("tasks");
        Host.Tap("claimDailyLogin");
        Host.Tap("collectX2");
        int bombs = pd.BombNum, coins = pd.Coins;
        Relaunch();
        Assert.Equal(gm.taskManager.buttonSprite, gm.taskManager.buttonImage.sprite);
        Host.Tap("tasks");
        // Claimed and unfinished tasks both stay disabled after a relaunch, so taps pay nothing
        // and no bonus panel opens.
        Assert.False(On("claimDailyLogin"));
        Assert.False(On("claimPlayOnce"));
        Host.Tap("claimDailyLogin");
        Host.Tap("claimPlayOnce");
        Host.Tap("claimUseTank1");
        Assert.Equal(bombs, pd.BombNum);
        Assert.Equal(coins, pd.Coins);
        Assert.False(Active("BonusPanel"));
    }

    [Fact]
    public void BonusPanel_X2PaysAgainThroughRewardedAd()
    {
        Launch(false);
        Host.Tap("claimDay1");
        Assert.Equal("Daily Bonus", Text("bonusLabel"));
        Assert.Equal("50", Text("bonusValue"));
        // Day 1 pays 50 at once, and with an ad ready only the x2 button shows.
        Assert.Equal(50, pd.Coins);
        Assert.False(Active("collect"));
        Host.Tap("collectX2");
        // X2 pays the same 50 again, counts one rewarded ad and closes the panel.
        Assert.Equal(100, pd.Coins);
        Assert.Equal("100", Text("coins"));
        Assert.Equal(1, pd.RewardAds);
        Assert.True(Logged("Click_DoubleDailyBonus"));
        Assert.False(Active("BonusPanel"));
    }

    [Fact]
    public void RewardAdNotReady_X2OffAndNoPay()
    {
        Launch(false);
        Host.Tap("claimDay1");
        Host.Tap("collectX2");
        // From here no rewarded ad is ready, so the task bonus offers only collect and the round's
        // double pays nothing.
        PolyBaseApi.rewardReady = false;
        Host.Tap("tasks");
        Host.Tap("claimDailyLogin");
        Assert.False(Active("collectX2"));
        Host.Tap("collect");
        Assert.Equal(1, pd.BombNum);
        Assert.False(Active("BonusPanel"));
        Host.Tap("closeTasks");
        Over();
        int round = gm.m_coinsCount.value;
        Host.Tap("double");
        Assert.Equal(round, gm.m_coinsCount.value);
        // The count still holds only the earlier x2 ad.
        Assert.Equal(1, pd.RewardAds);
    }

    [Fact]
    public void DailyReward_ClaimOncePerDayAndNewDayResetsTasks()
    {
        Launch(false);
        Assert.False(On("claimDay2"));
        Host.Tap("claimDay1");
        Assert.False(Active("DailyPanel"));
        Assert.Equal(50, pd.Coins);
        Assert.True(Logged("Click_Login_Reward_1"));
        Relaunch();
        Assert.False(Active("DailyPanel"));
        Host.Tap("daily");
        Assert.False(On("claimDay1"));
        Host.Tap("claimDay1");
        Assert.Equal(50, pd.Coins);
        PlayerPrefs.SetInt("TaskDailyLoginBonusGot", 1);
        // Backdating the reward date by a day makes the next launch a new day, which reopens the
        // panel, moves on to day 2 and resets the login task flag.
        PlayerPrefs.SetString("DAILY_REWARD_DATE", DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
        Social.SignOut();
        Launch(false);
        Assert.True(Active("DailyPanel"));
        Assert.False(On("claimDay1"));
        Assert.True(On("claimDay2"));
        Assert.Equal(0, PlayerPrefs.GetInt("TaskDailyLoginBonusGot"));
        Host.Tap("claimDay2");
        // Day 2 pays 100 on top of the 50, and the saved day index becomes 1.
        Assert.Equal(150, pd.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("DAILY_REWARD_DAY"));
    }

    [Fact]
    public void SpecialOffer_CountsDownAndPurchaseGivesTank14()
    {
        Launch();
        // The offer clock starts just under 48 hours, and tank 14 sits first in the list while the
        // offer runs.
        Assert.StartsWith("47:59:", Text("offerTime"));
        Assert.Equal(0, gm.shooterPanel.shooterUIArray[14].transform.GetSiblingIndex());
        var offer = Host.Find("SpecialOffer").GetComponent<SpecialOffer>();
        // A product other than the skin package grants nothing.
        offer.OnPurchaseComplete(new Product(new ProductDefinition("coins_1000")));
        Assert.False(pd.GetShooterUnlock(14));
        Assert.Equal(0, pd.Coins);
        Host.Tap("offer");
        offer.OnPurchaseComplete(new Product(new ProductDefinition("package_skin14_1")));
        Assert.True(pd.GetShooterUnlock(14));
        Assert.Equal(1000, pd.Coins);
        // The package gives tank 14, 1000 coins and 3 bombs, then closes the offer panel.
        Assert.Equal(3, pd.BombNum);
        Assert.False(Active("OfferPanel"));
        Assert.Equal("1", Text("bonusValue"));
        // The bonus shows 1 with no x2 option.
        Assert.False(Active("collectX2"));
        Host.Tap("collect");
        Relaunch();
        Assert.False(Active("offer"));
        Host.Tap("shop");
        Host.Tap("tank14");
        Assert.Equal(14, pd.ShooterID);
    }

    [Fact]
    public void SpecialOffer_ExpiredClosesAndMovesTank14Last()
    {
        // A first-open time 49 hours back puts the offer past its window.
        PlayerPrefs.SetString("FIRST_OPEN_GAME", DateTime.Now.AddHours(-49).Ticks.ToString());
        Launch();
        Assert.False(Active("offer"));
        Assert.False(Active("offerTime"));
        Host.Tap("shop");
        Assert.Equal("Offer Expired", Text("offerLabelTank14"));
        Host.Tap("offerTank14");
        Assert.Contains("offerTank14 is not interactable", Out);
        Assert.True(Active("ShopPanel"));
        var slot = gm.shooterPanel.shooterUIArray[14].transform;
        // An expired offer moves tank 14 to the last slot, and its button stays disabled.
        Assert.Equal(slot.parent.childCount - 1, slot.GetSiblingIndex());
    }

    [Fact]
    public void Purchases_CoinsEnableButtonsAndRemoveAdsStopsInterstitials()
    {
        Launch();
        Host.Tap("shop");
        Assert.False(On("buyBomb5"));
        // Bought coins update the shop at once and enable the buttons they now afford.
        gm.BuyCoins(1000);
        Assert.Equal("1000", Text("shopCoins"));
        Assert.True(On("buyBomb5"));
        Assert.True(On("unlockTank10"));
        Host.Tap("closeShop");
        Assert.Equal("1000", Text("coins"));
        gm.BuyRemoveAdsSuccess();
        Assert.False(On("removeAds"));
        Round();
        Round();
        // With ads removed, two full rounds show no interstitial, and the flag and disabled button
        // survive a relaunch.
        Assert.Equal(0, PolyBaseApi.interstitialShown);
        Relaunch();
        Assert.True(pd.RemoveAds);
        Assert.False(On("removeAds"));
    }
}
