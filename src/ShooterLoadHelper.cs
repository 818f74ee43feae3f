using UnityEngine;

/// <summary>
/// A shooter prefab's coin and score multipliers, given to the player by Player.Load.
/// </summary>
public class ShooterLoadHelper : MonoBehaviour
{
    public int coinsMul = 1, scoreMul = 1;

    public void OnShooterLoad(Player player)
    {
        player.coinsMul = coinsMul;
        player.scoreMul = scoreMul;
    }
}
