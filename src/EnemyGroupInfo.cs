/// <summary>
/// Plain data holding a group's enemy count and maximum HP.
/// </summary>
public class EnemyGroupInfo
{
    public int count;
    public int maxHP;
}
