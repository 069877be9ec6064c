/// <summary>
/// Holds sprite names for map stages, stars and boss stages; GetRoadSpriteName picks by parity, so
/// stage 4 gives road2 and stage 3 or -3 gives road1.
/// </summary>
public static class BigMapUtil
{
	public static string UnlockedStageSpriteName = "UI_ditu_6_2";
	public static string LockedStageSpriteName = "UI_ditu_6_1";
	public static string BrightStarSpriteName = "UI_c_8_1";
	public static string DarkStarSpriteName = "UI_c_8_3";

	public static string BossStageSpriteName = "UI_ditu_8_1";
	public static string BossUnlockStageSpriteName = "UI_ditu_8_2";


	public static string GetRoadSpriteName(int stageID)
	{
		if (stageID % 2 == 0)
		{
			return "road2";
		}
		else
		{
			return "road1";
		}
	}
}
