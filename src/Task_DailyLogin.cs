/*
 * Daily login task whose bonus opens the reward panel with one bomb.
 */
using UnityEngine;

public class Task_DailyLogin : Task
{
    public override void GetBonus()
    {
        base.GetBonus();
        GM.Instance.OpenBonusPanel("Task Bonus", BonusType.BOMBS, 1);
    }
}
