using UnityEngine;

/// <summary>
/// The enemy prefab (tag "Enemy"), placed by GroupConfig from GM.enemyPool.
/// </summary>
public class Enemy : MonoBehaviour
{
    public int hp;
    public bool invincible;
    public SpriteRenderer sr;
    public Sprite invincibleSpr;
    public PingPongMove pingPongMove;
    public float destoryDistance = 20;

    private void Update()
    {
        // Like Coins, it is recycled once the player is destoryDistance above it.
        if (GM.Instance.gameState == GameState.Playing && GM.Instance.player.transform.position.y - transform.position.y > destoryDistance)
        {
            GM.Instance.enemyPool.Recycle(this);
        }
    }

    /// <summary>
    /// Damage past the hp left scores nothing; with hp 3, atk 10 and scoreMul 2 it scores 6.
    /// </summary>
    public void AddDamage(int atk)
    {
        if (invincible)
        {
            return;
        }
        int damage = atk < hp ? atk : hp;
        hp -= damage;
        GM.Instance.Score += damage * GM.Instance.player.scoreMul;
        if (hp <= 0)
        {
            GoDie();
        }
    }

    public void GoDie()
    {
        GM gm = GM.Instance;
        gm.boomEffectPool.Allocate().PlayEffect(sr.color, transform.position);
        gm.PlayDestroyEnemyClip();
        gm.coinsPool.Allocate().transform.position = transform.position;
        if (gm.takeStarEnemy == this)
        {
            gm.hyperEnergyBurstPool.Allocate().transform.position = transform.position;
        }
        gm.enemyPool.Recycle(this);
    }

    /// <summary>
    /// GM.enemyPool calls this on each recycle, so a reused enemy comes back plain.
    /// </summary>
    public static void OnRecycled(Enemy enemy)
    {
        GM gm = GM.Instance;
        enemy.invincible = false;
        enemy.sr.sprite = gm.normalEnemySpr;
        enemy.pingPongMove.enabled = false;
        if (gm.takeStarEnemy == enemy)
        {
            gm.takeStarEnemy = null;
            Release(gm.attachedStar);
        }
        if (gm.takeBomb == enemy)
        {
            gm.takeBomb = null;
            Release(gm.bombObject);
        }
    }

    static void Release(GameObject attached)
    {
        attached.SetActive(false);
        attached.transform.SetParent(GM.Instance.transform);
    }
}
