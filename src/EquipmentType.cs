/// <summary>
/// Three equipment kinds: Weapon is 0, Armour 1 and Ring 2.
/// </summary>
public enum EquipmentType
{
    Weapon,
    Armour,
    Ring
}
