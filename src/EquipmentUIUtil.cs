/*
 * Turns equipment data into UI assets: sprite names for icons, grade badges and empty slots, a
 * colour markup tag, a tint Color and a stat label. Each method is a separate lookup with no
 * shared state.
 */
using UnityEngine;

public class EquipmentGradeColor
{
	/// <summary>
	/// Channels are exact multiples of 1/256, e.g. 0.25 is 64/256.
	/// </summary>
	public static Color dColor = new Color(0.46484375f, 0.94921875f, 0.91015625f);
	public static Color cColor = new Color(0.25f, 0.76953125f, 0.21875f);
	public static Color bColor = new Color(0.19140625f, 0.51953125f, 0.79296875f);
	public static Color aColor = new Color(0.78125f, 0.265625f, 0.99609375f);
	public static Color sColor = new Color(0.96875f, 0.7578125f, 0.1171875f);
}

public class EquipmentUIUtil
{
	public static string GetEquipmentSpriteName(EquipmentInfo equip)
	{
		return equip.EquipmentID.ToString();
	}

	public static string GetEquipmentGradeIconName(Grade grade)
	{
		// Adds one to the grade's underlying value, so a value of 0 gives UI_d_6_1; this equals
		// getequipment's D to S names only if D through S are 0 to 4.
		return "UI_d_6_" + ((int)grade + 1).ToString();
	}

	public static string GetEquipmentGradeColor(Grade grade)
	{
		string tmp = string.Empty;
		switch (grade)
		{
			case Grade.A:
				// The bracketed hex tag is NGUI colour markup put before label text; unlisted
				// grades return an empty string.
				tmp = "[6bc0f7]";
				break;

			case Grade.B:
				tmp = "[74fef3]";
				break;

			case Grade.C:
				tmp = "[87fcb2]";
				break;

			case Grade.D:
				tmp = "[fceca3]";
				break;

			case Grade.S:
				tmp = "[d09ff3]";
				break;
		}

		return tmp;
	}

	public static string GetEmptyIconName(EquipmentType eType, WeaponType wType)
	{
		string tmp = string.Empty;
		switch (eType)
		{
			case EquipmentType.Weapon:
			// A weapon whose WeaponType has no case falls out of the inner switch and returns an
			// empty string.
			switch (wType)
			{
				case WeaponType.Sword:
					tmp = "zb_empty_sword";
					break;
				case WeaponType.Bow:
					tmp = "zb_empty_bow";
					break;
				case WeaponType.Staff:
					tmp = "zb_empty_staff";
					break;
			}

			break;
			case EquipmentType.Armour:
				tmp = "zb_empty_armour";
			break;
			case EquipmentType.Ring:
				tmp = "zb_empty_ring";
			break;
		}

		return tmp;
	}

	public static string GetGradeString(Grade grade)
	{
		return grade.ToString();
	}

	public static Color GetGradeColor(Grade grade)
	{
		// Starting from dColor means any grade without a case is tinted like D.
		Color tmp = EquipmentGradeColor.dColor;

		switch (grade)
		{
			case Grade.D:
				tmp = EquipmentGradeColor.dColor;
			break;

			case Grade.C:
				tmp = EquipmentGradeColor.cColor;
			break;

			case Grade.B:
				tmp = EquipmentGradeColor.bColor;
			break;

			case Grade.A:
				tmp = EquipmentGradeColor.aColor;
			break;

			case Grade.S:
				tmp = EquipmentGradeColor.sColor;
			break;
		}

		return tmp;
	}

	public static string GetAttributeName(EquipmentType eType)
	{
		string tmp = "攻击力";
		switch (eType)
		{
			case EquipmentType.Weapon:
				tmp = "攻击力";
			break;
			case EquipmentType.Armour:
				tmp = "护甲";
			break;
			case EquipmentType.Ring:
				tmp = "回复速率";
			break;
		}

		return tmp;
	}
}
