using UnityEngine;

/// <summary>
/// One set of fire points on the player; Player.FixedUpdate fires the group in use.
/// </summary>
public class FireHandlerGroup : MonoBehaviour
{
    public Transform[] firePoints;
    private float timeCount;

    /// <summary>
    /// Shoots fireSpeed volleys a second, one bullet upward from each fire point.
    /// </summary>
    public void Fire(float fireSpeed, int atk)
    {
        timeCount += Time.deltaTime * fireSpeed;
        while (timeCount >= 1)
        {
            timeCount -= 1;
            foreach (Transform point in firePoints)
            {
                GM.Instance.bulletPool.Allocate().Init(atk, Vector3.up, point.position);
            }
        }
    }
}
