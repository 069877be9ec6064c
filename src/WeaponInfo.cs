/// <summary>
/// Weapon equipment that adds a WeaponType to EquipmentInfo. Copy builds a new WeaponInfo from the
/// same constructor values, WeaponType included, so callers get their own instance of a catalogue
/// entry.
/// </summary>
public class WeaponInfo : EquipmentInfo
{
    public WeaponType WeaponType { get; private set; }

    public WeaponInfo(int id,Grade grade, EquipmentType type, string name, double baseValue, double upgradeValue, double basePrice, WeaponType weaponType)
        : base(id, grade, type, name, baseValue, upgradeValue, basePrice)
    {
        this.WeaponType = weaponType;
    }

    public override EquipmentInfo Copy()
    {
        WeaponInfo newInfo = new WeaponInfo(EquipmentID, EquipGrade, EquipType, EquipentName, BaseValue, UpgradeValue, BasePrice, WeaponType);
        return newInfo;
    }
}
