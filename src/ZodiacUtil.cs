/// <summary>
/// Converts between zodiac IDs 1 to 12 and their Chinese sign names, with the two switches as exact
/// inverses, so GetZodiacIDbyName(GetZodiacNameByID(5)) returns 5. An ID outside 1 to 12, such as 0
/// or 13, yields an empty string, and a name not in the table, including null, extra spaces or a
/// different spelling, yields 0, which callers can treat as not found. Matching is exact ordinal
/// string comparison. Adding or renumbering a sign means editing both switches in step, or the
/// round trip breaks.
/// </summary>
public class ZodiacUtil
{
    public static string GetZodiacNameByID(int zodiacID)
    {
        string zodiacName = string.Empty;
        switch (zodiacID)
        {
            case 1:
                zodiacName = "白羊座";
                break;
            case 2:
                zodiacName = "金牛座";
                break;
            case 3:
                zodiacName = "双子座";
                break;
            case 4:
                zodiacName = "巨蟹座";
                break;
            case 5:
                zodiacName = "狮子座";
                break;
            case 6:
                zodiacName = "处女座";
                break;
            case 7:
                zodiacName = "天秤座";
                break;
            case 8:
                zodiacName = "天蝎座";
                break;
            case 9:
                zodiacName = "射手座";
                break;
            case 10:
                zodiacName = "摩羯座";
                break;
            case 11:
                zodiacName = "水瓶座";
                break;
            case 12:
                zodiacName = "双鱼座";
                break;
            default:
                break;
        }

        return zodiacName;
    }

    public static int GetZodiacIDbyName(string zodiacName)
    {

        int id = 0;
        switch (zodiacName)
        {
            case "白羊座":
                id = 1;
                break;
            case "金牛座":
                id = 2;
                break;
            case "双子座":
                id = 3;
                break;
            case "巨蟹座":
                id = 4;
                break;
            case "狮子座":
                id = 5;
                break;
            case "处女座":
                id = 6;
                break;
            case "天秤座":
                id = 7;
                break;
            case "天蝎座":
                id = 8;
                break;
            case "射手座":
                id = 9;
                break;
            case "摩羯座":
                id = 10;
                break;
            case "水瓶座":
                id = 11;
                break;
            case "双鱼座":
                id = 12;
                break;
        }

        return id;
    }
}
