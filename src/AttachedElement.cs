/// <summary>
/// 怪物元素附带的东西
/// </summary>
public enum AttachedElement
{
    None,
    Star,
    Bomb,
}
