/// <summary>
/// Builds pet head sprite names from the ID: 3 gives UI_txcw_3.
/// </summary>
public static class PetUIUtil
{

	// petId必须大于0
	public static string GetPetHeadSpriteName(int petID)
	{
		return "UI_txcw_" + petID.ToString();
	}
}
