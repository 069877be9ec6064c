/// <summary>
/// Ten reward kinds valued 0 to 9, with Null last at 9.
/// </summary>
public enum RewardType
{
    EXP,
    GOLD,
    LIFE,
    DIAMOND,
    Equipment,
    SoulStone,
    Hero,
    Artifact,
    Pet,
    Null
}
