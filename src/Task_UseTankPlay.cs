/*
 * Adds one progress step for each game started with the shooter whose ID equals targetTankID, and
 * rewards bonusCoins coins when claimed.
 */
using UnityEngine;

public class Task_UseTankPlay : Task
{
    public int targetTankID;
    public int bonusCoins;

    public override void Setup()
    {
        base.Setup();
        GM.Instance.onGameStartListener += checkUsedTankID;
    }

    public void checkUsedTankID()
    {
        // The shooter ID is checked when the game starts, so any shooter change after that does
        // not count.
        if(GM.Instance.playerData.ShooterID == targetTankID)
        {
            UpdateProgress(nowProgress + 1);
        }
    }

    public override void GetBonus()
    {
        base.GetBonus();
        GM.Instance.OpenBonusPanel("Task Bonus", BonusType.COINS, bonusCoins);
    }
}
