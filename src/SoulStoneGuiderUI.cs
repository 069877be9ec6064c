/*
 * Popup describing where a soul stone drops, closed by its close button. AssignSoulStoneInfo shows
 * the stone's icon, which is the head sprite for the stone ID. It also shows the stone's name with
 * owned over needed count, and one drop stage.
 */
using UnityEngine;

public class SoulStoneGuiderUI : MonoBehaviour {

	[SerializeField]
	private UISprite stoneIcon;
	[SerializeField]
	private UILabel stoneName;
	[SerializeField]
	private UILabel dropPlace1;
	[SerializeField]
	private UILabel dropPlace2;
	[SerializeField]
	private GameObject closeButton;

	public SoulStoneInfo ThisSoulStone
	{
		get;
		private set;
	}

	void Start () 
    {
		UIEventListener.Get(closeButton).onClick += delegate(GameObject button)
		{
            GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
			gameObject.SetActive(false);
		};
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

	public void AssignSoulStoneInfo(SoulStoneInfo stone)
	{
		ThisSoulStone = stone;
        stoneIcon.spriteName = HeroUIUtil.GetHeadSpriteName(ThisSoulStone.SoulStoneID);
		// AllHeroInfo is indexed by the stone ID, so a stone's ID doubles as its hero ID.
		stoneName.text = stone.SoulStoneName + "（" + User.Me.GetSoulStoneNumberByHeroID(stone.SoulStoneID).ToString() + " / " +
			HeroManager.SharedInstance.AllHeroInfo[stone.SoulStoneID].HeroSoulStoneNeeded.ToString() + "）";
		dropPlace2.gameObject.SetActive(false);
		int stageID = StageManager.SharedInstance.GetStoneDropStageID(stone.SoulStoneID);
		// Only the first drop label is used, showing the theme name followed by 第, the stage ID
		// and 关.
		dropPlace1.text = StageManager.SharedInstance.GetBelongedThemeName(stageID) + " 第" + stageID.ToString() + "关";
	}
}
