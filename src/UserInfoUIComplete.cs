/*
 * Holds Inspector-assigned references for a full player profile panel: head and frame sprites,
 * name, level, contest rank, team power, arena rank and wins, a hero board and friend controls.
 */
using UnityEngine;


//玩家信息完整版本的UI
public class UserInfoUIComplete : MonoBehaviour
{

	[SerializeField]
	private UISprite headS;

	[SerializeField]
	private UISprite headFrameS;

	[SerializeField]
	private UILabel userNameL;

	[SerializeField]
	private UILabel userLevelL;

	[SerializeField]
	private GameObject contestRankInfo;

	[SerializeField]
	private UILabel teamPowerL;

	[SerializeField]
	private UILabel arenaRankL;

	[SerializeField]
	private UILabel arenaWinL;

	[SerializeField]
	private GameObject heroItemBoard;

	/// <summary>
	/// heroItem and addFriendM are plain Object fields, not exposed to the Inspector.
	/// </summary>
	private Object heroItem;

	private Object addFriendM;

	[SerializeField]
	private GameObject addFriendB;

	[SerializeField]
	private GameObject isFriendL;

	// Use this for initialization
	void Start()
	{

	}

	private void SetUI() {
		
	}
}
