/// <summary>
/// Three endless-mode bonus item kinds, valued 0 to 2 by default.
/// </summary>
public enum EndlessModeBonusItemType
{
    RandomChest,
    ExtraExp,
    ExtraGold
}
