/*
 * Maps each of the seven ContestGrade values to an icon sprite name and a display name through two
 * parallel switches, and both return an empty string for any other value. The class derives from
 * MonoBehaviour but has only static methods, so callers need no instance.
 */
using UnityEngine;

public class ContestUIUtil : MonoBehaviour
{
	public static string GetContestGradeSpriteName(ContestGrade grade)
    {
        switch (grade)
	    {
            // Icon suffixes run 1 to 7 in the same grade order as the name switch below, so a new
            // grade needs a matching case in both switches.
            case ContestGrade.aknight:
                return "UI_jbtb_1";

            case ContestGrade.bknight:
                return "UI_jbtb_2";

            case ContestGrade.cknight:
                return "UI_jbtb_3";

            case ContestGrade.dknight:
                return "UI_jbtb_4";

            case ContestGrade.eknight:
                return "UI_jbtb_5";

            case ContestGrade.fknight:
                return "UI_jbtb_6";

            case ContestGrade.gknight:
                return "UI_jbtb_7";

            default:
                return string.Empty;
        }
    }

    public static string GetContestGradeName(ContestGrade grade)
    {
        switch (grade)
	    {
            case ContestGrade.aknight:
                return "见习骑士";

            case ContestGrade.bknight:
                return "初阶骑士";

            case ContestGrade.cknight:
                return "卫戍骑士";

            case ContestGrade.dknight:
                return "重装骑士";

            case ContestGrade.eknight:
                return "领军骑士";

            case ContestGrade.fknight:
                return "圆桌骑士";

            case ContestGrade.gknight:
                return "皇家骑士";

            default:
                return string.Empty;
        }
    }

}
