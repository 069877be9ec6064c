/*
 * Drop icon for one equipment item: AssignEquipInfo sets the item sprite and its grade frame
 * through EquipmentUIUtil.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class DropEquipUI : MonoBehaviour
{
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UISprite grade;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void AssignEquipInfo(EquipmentInfo equip)
    {
        icon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName(equip);
        // The grade sprite depends only on EquipGrade, not on the item itself.
        grade.spriteName = EquipmentUIUtil.GetEquipmentGradeIconName(equip.EquipGrade);
    }
}
