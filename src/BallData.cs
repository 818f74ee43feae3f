/*
 * Asset holding a ball's prefab, sprite, price and hit effect, plus a table of attack values, each
 * with a price.
 */
using UnityEngine;

[CreateAssetMenu(menuName  = "BallData")]
public class BallData : ScriptableObject
{
    [System.Serializable]
    public struct AtkInfo
    {
        public int atk;
        public int prices;
    }
    public AtkInfo[] atkInfoList;
    public GameObject prefab;
    public Sprite sprite;
    public int prices;
    public GameObject hitEffect;

}
