/*
 * Asset describing one tank: prefab, move speed, unlock price, icon, and a per-level fire-speed
 * table with each level's upgrade price.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="ShooterData")]
public class ShooterData : ScriptableObject
{
    public GameObject prefabs;
    public float touchMoveSpeed;
    public int prices;
    public FireSpeedInfo[] fireSpeedInfoArray;
    public Sprite sprite;

    [System.Serializable]
    public struct FireSpeedInfo
    {
        public float speed;
        public int prices;
    }
}
