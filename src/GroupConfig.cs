using UnityEngine;

/// <summary>
/// 怪物队列模板：场景中不激活的物体，每个元素的point给出相对模板的位置.
/// </summary>
public class GroupConfig : MonoBehaviour
{
    /// <summary>
    /// Groups made this round; GM.GameStart zeroes it, so the round's first group goes at the
    /// height asked for and each later one at nextY, on top of the last.
    /// </summary>
    public static int createCount;
    public static float nextY;

    public GroupElementRowConfig[] rows;
    /// <summary>
    /// Height from this group's base to the next group's.
    /// </summary>
    public float height = 10;

    public void Create(float y)
    {
        if (createCount != 0)
        {
            y = nextY;
        }
        nextY = y + height;
        createCount++;

        GM gm = GM.Instance;
        foreach (GroupElementRowConfig r in rows)
        {
            foreach (GroupElementConfig e in r.row)
            {
                if (Random.Range(0, 100) >= e.odds)
                {
                    continue;
                }
                Vector3 pos = e.point.position - transform.position;
                pos.y += y;
                if (!e.isEnemy)
                {
                    gm.coinsPool.Allocate().transform.position = pos;
                    continue;
                }
                Enemy enemy = gm.enemyPool.Allocate();
                enemy.transform.position = pos;
                enemy.hp = gm.enemyHP;
                enemy.invincible = e.invincible;
                if (e.invincible)
                {
                    enemy.sr.sprite = enemy.invincibleSpr;
                }
                if (e.move != null)
                {
                    enemy.pingPongMove.speed = e.move.speed;
                    enemy.pingPongMove.distance = e.move.distance;
                    enemy.pingPongMove.enabled = true;
                }
                if (e.attached == AttachedElement.Star)
                {
                    gm.takeStarEnemy = enemy;
                    Attach(gm.attachedStar, enemy);
                }
                else if (e.attached == AttachedElement.Bomb)
                {
                    gm.takeBomb = enemy;
                    Attach(gm.bombObject, enemy);
                }
            }
        }
    }

    static void Attach(GameObject attached, Enemy enemy)
    {
        attached.transform.SetParent(enemy.transform, false);
        attached.transform.localPosition = Vector3.zero;
        attached.SetActive(true);
    }
}
