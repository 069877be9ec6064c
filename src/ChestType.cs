/// <summary>
/// Four chest kinds, valued 0 to 3 by default in declared order.
/// </summary>
public enum ChestType
{
    SilverOnce,
    SilverTence,
    GoldOnce,
    GoldTence
}
