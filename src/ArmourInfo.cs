/*
 * Armour kind of equipment. Copy is overridden so that a copy stays an ArmourInfo, built from the
 * same table values, with its experience reset to the grade's starting amount.
 */
using UnityEngine;

public class ArmourInfo : EquipmentInfo {

    public ArmourInfo(int id, Grade grade, EquipmentType type, string name, double baseValue, double upgradeValue, double basePrice)
        :base(id,grade,type,name,baseValue,upgradeValue,basePrice)
    {

    }

    public override EquipmentInfo Copy()
    {
        ArmourInfo ia = new ArmourInfo(this.EquipmentID, this.EquipGrade, this.EquipType,
                            this.EquipentName, this.BaseValue, this.UpgradeValue, this.BasePrice);
        return ia;
    }
}
