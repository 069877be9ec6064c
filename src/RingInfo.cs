/// <summary>
/// Ring equipment that adds nothing to EquipmentInfo; Copy builds a new RingInfo from the same ID,
/// grade, type, name, values and base price.
/// </summary>
public class RingInfo : EquipmentInfo
{
    public RingInfo(int id, Grade grade, EquipmentType type, string name, double baseValue, double upgradeValue, double basePrice)
        : base(id, grade, type, name, baseValue, upgradeValue, basePrice)
    {

    }

    public override EquipmentInfo Copy()
    {
        RingInfo newRingInfo = new RingInfo(EquipmentID, EquipGrade, EquipType, EquipentName, BaseValue, UpgradeValue, BasePrice);
        return newRingInfo;
    }
}
