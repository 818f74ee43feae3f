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
