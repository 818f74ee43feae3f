using UnityEngine;

/// <summary>
/// 怪物队列单元配置；
/// </summary>
[System.Serializable]
public class GroupElementConfig
{
    /// <summary>
    /// 生成敌人位置的transform
    /// </summary>
    public Transform point;
    /// <summary>
    /// 怪物移动组件的脚本引用
    /// </summary>
    public PingPongMove move;
    /// <summary>
    /// 怪物是不是无敌
    /// </summary>
    public bool invincible;
    /// <summary>
    /// 是不是敌人(因为一个怪物元素可能不是怪物)
    /// </summary>
    public bool isEnemy = true;

    /// <summary>
    /// 附带的元素
    /// </summary>
    public AttachedElement attached;

    /// <summary>
    /// 设置每个元素的出现几率，100相当于百分之百，0相当于不出现
    /// </summary>
    [Range(0, 100)]
    public int odds = 0;
}

/// <summary>
/// 每一行的对象；
/// </summary>
[System.Serializable]
public class GroupElementRowConfig
{
    /// <summary>
    /// 一行怪物队列
    /// </summary>
    public GroupElementConfig[] row;
}

/// <summary>
/// 在玩家前方生成随机的怪物队列.
/// </summary>
public class EnemyGroupManager : MonoBehaviour
{
    public Transform player;
    public GroupConfig[] groupConfigs;
    /// <summary>
    /// How far above the player groups are made.
    /// </summary>
    public float spawnDistance = 20;
    public Coroutine spawnCoroutine;
    private float deathY;

    private void OnEnable()
    {
        spawnCoroutine = StartCoroutine(SpawnGroups());
    }

    System.Collections.IEnumerator SpawnGroups()
    {
        while (true)
        {
            yield return null;
            if (GM.Instance.gameState != GameState.Playing)
            {
                continue;
            }
            // One group a frame, until the last one is spawnDistance above the player.
            float y = player.position.y + spawnDistance;
            if (GroupConfig.createCount == 0 || GroupConfig.nextY < y)
            {
                groupConfigs[Random.Range(0, groupConfigs.Length)].Create(y);
            }
        }
    }

    public void CaptureCurState()
    {
        deathY = player.position.y;
    }

    /// <summary>
    /// Clears the enemies within a screen of where the player died, so the revived player has room.
    /// </summary>
    public void ContinueGame()
    {
        float screen = Camera.main.orthographicSize * 2;
        foreach (Enemy enemy in GM.Instance.enemyPool.GetActiveObjects())
        {
            if (Mathf.Abs(enemy.transform.position.y - deathY) < screen)
            {
                GM.Instance.enemyPool.Recycle(enemy);
            }
        }
    }
}
