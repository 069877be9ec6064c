/// <summary>
/// Four chest reward kinds, valued 0 to 3 in declared order.
/// </summary>
public enum ChestRewardType
{
    Equipment,
    SoulStone,
    Hero,
    Artifact
}
