/// <summary>
/// Turns hero data into sprite and display names with no shared state. Head sprites use a one-based
/// number, so heroID 0 gives Hero_1, and Hero_1_2 from GetHeadUnlockSpriteName. GetGradeSpriteName
/// uses the grade's raw value with no offset, which matches UIcontrol1's C to S icons only if C
/// through S are 1 to 4. Frame, type and type-name lookups return an empty string for unlisted
/// values, and the filled star name equals BigMapUtil.BrightStarSpriteName.
/// </summary>
public class HeroUIUtil
{
	public static string GetHeadSpriteName(int heroID)
	{
		return "Hero_" + (heroID + 1).ToString();
	}

	public static string GetHeadUnlockSpriteName(int heroID)
	{
		return "Hero_" + (heroID + 1).ToString() + "_2";
	}

	public static string GetHeadFrameSpriteName(Grade grade)
	{
		string gradeString = string.Empty;

		switch (grade)
		{
			case Grade.D:
				gradeString = "kuang_D";
			break;

			case Grade.C:
				gradeString = "kuang_C";
			break;

			case Grade.B:
				gradeString = "kuang_B";
			break;

			case Grade.A:
				gradeString = "kuang_A";
			break;

			case Grade.S:
				gradeString = "kuang_S";
			break;
		}

		return gradeString;
	}

	public static string GetTypeSpriteName(HeroType type)
	{
		string typeString = string.Empty;
		switch (type)
		{
			case HeroType.Princess:
				typeString = "UI_c_15_0";
				break;
			case HeroType.Warrior:
				typeString = "UI_c_15_1";
				break;
			case HeroType.Arch:
				typeString = "UI_c_15_2";
				break;
			case HeroType.Mage:
				typeString = "UI_c_15_3";
				break;
			case HeroType.Priest:
				typeString = "UI_c_15_4";
				break;
		}

		return typeString;
	}

	public static string GetTypeName(HeroType type)
	{
		switch (type)
		{
			case HeroType.Arch:
				return "弓箭手";

			case HeroType.Mage:
				return "魔法师";

			case HeroType.Priest:
				return "牧师";

			case HeroType.Princess:
				return "公主";

			case HeroType.Warrior:
				return "战士";

			default:
				return string.Empty;
		}
	}

	public static string GetGradeSpriteName(Grade grade)
	{
		return "UI_c_14_" + ((int)grade).ToString();
	}

	public static string GetStarSpriteName(bool isEmpty)
	{
		if(isEmpty)
		{
			return "UI_c_8_2";
		}
		else
		{
			return "UI_c_8_1";
		}
	}
}
