/*
 * Orders EquipmentInfo items ascending by the integer value of their grade, and by CurrentValue
 * among items of the same grade, for use with sorting.
 */
using UnityEngine;
using System.Collections.Generic;

public class GradeComparer : IComparer<EquipmentInfo>
{
    public int Compare(EquipmentInfo a, EquipmentInfo b)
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
