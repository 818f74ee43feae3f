/*
 * Adds one progress step each time a game starts and opens a panel with bonusCoins coins when the
 * bonus is claimed.
 */
using UnityEngine;

public class Task_PlayOnce : Task
{
    public int bonusCoins;

    public override void Setup()
    {
        base.Setup();
        // The handler is added each time Setup runs.
        GM.Instance.onGameStartListener += PlayOnce;
    }

    public void PlayOnce()
    {
        UpdateProgress(1 + nowProgress);
    }

    public override void GetBonus()
    {
        base.GetBonus();
        GM.Instance.OpenBonusPanel("Task Bonus", BonusType.COINS, bonusCoins);
    }
}
