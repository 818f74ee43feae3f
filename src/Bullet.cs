/*
 * Moves pooled bullets and resolves their hits. Init sets attack, direction and position, and
 * picks a scale from the player's item. Each LateUpdate casts a line over the frame's step; if it
 * hits an Enemy, the bullet damages it, plays a sound and spawns a hit effect. The bullet is
 * recycled on any hit, or once it is too far above the camera.
 */
using UnityEngine;

public class BulletData
{
    public int atk;
    public Vector3 direction;
}

public class Bullet : MonoBehaviour
{
    public float speed;
    public int atk;
    public Vector3 direction;
    public LayerMask layerMask;
    public float destroyDistance;
    public static float destroyDistanceScale;
    
    private Player m_player;
    /// <summary>
    /// A shared single-slot buffer for LinecastNonAlloc, so only one hit is read and no array is
    /// allocated per frame.
    /// </summary>
    private static RaycastHit2D[] hitInfo = new RaycastHit2D[1];
    static Vector3 oneScale = new Vector3(0.6f, 0.6f, 1);
    static Vector3 twoScale = new Vector3(1.2f, 1.2f, 1);

    public void Init(int atk, Vector3 direction, Vector3 position)
    {
        this.atk = atk;
        transform.position = position;
        this.direction = direction;
        m_player = GM.Instance.player;
        transform.localScale = m_player.itemID == 0 ? twoScale : oneScale;
    }

    static Vector3 tmpNewPosition;
    void LateUpdate()
    {
        // The player's burst time acts as a speed multiplier clamped to the range 1 to 5; for
        // example, 0.3 becomes 1 and 8 becomes 5.
        var factor = m_player.hyperEnergyBurstTime;
        if (factor < 1)
            factor = 1;
        else if (factor > 5)
            factor = 5;
        tmpNewPosition = transform.position + direction * speed * factor * Time.deltaTime;

        if(Physics2D.LinecastNonAlloc(transform.position, tmpNewPosition , hitInfo , layerMask.value) != 0)
        {
            var enemy = hitInfo[0].transform.GetComponent<Enemy>();
            if (enemy != null)
            {
                enemy.AddDamage(atk);
                GM.Instance.PlayHitEnemyClip();
                GM.Instance.ballHitEffectPool.Allocate().transform.position = transform.position;
            }
            GM.Instance.bulletPool.Recycle(this);
        }
        else
        {
            transform.position = tmpNewPosition;
            var playerY = transform.position.y - Camera.main.transform.position.y;
            if (playerY > destroyDistance * destroyDistanceScale)
            {
                GM.Instance.bulletPool.Recycle(this);
            }
        }
    }
}
