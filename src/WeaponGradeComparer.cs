/*
 * Applies the GradeComparer ordering to WeaponInfo lists: ascending by the integer grade value,
 * and by CurrentValue within one grade.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponGradeComparer : IComparer<WeaponInfo>
{
    public int Compare(WeaponInfo a, WeaponInfo b)
    {
        if (((int)a.EquipGrade).CompareTo((int)b.EquipGrade) == 1)
        {
            return 1;
        }
        else if (((int)a.EquipGrade).CompareTo((int)b.EquipGrade) == 0)
        {
            return a.CurrentValue.CompareTo(b.CurrentValue);
        }
        return -1;
    }
}
