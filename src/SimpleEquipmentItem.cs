/*
 * Small equipment icon: SetInfo sets the grade frame and item sprites from EquipmentUIUtil for the
 * given equipment.
 */
using UnityEngine;

public class SimpleEquipmentItem : MonoBehaviour {

    [SerializeField]
    private UISprite grade;
    [SerializeField]
    private UISprite icon;
    
    private void SetInfo(EquipmentInfo equip)
    {
        grade.spriteName = EquipmentUIUtil.GetEquipmentGradeIconName(equip.EquipGrade);
        icon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName(equip);
    }
}
