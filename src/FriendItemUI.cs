/*
 * One row of the friend ranking list, showing name, level, team power, head icon and rank. The row
 * whose UserID matches User.Me shows a highlight frame, hides the medal button and uses local
 * data. Other rows show a medal button that is greyed and disabled once a medal has been sent
 * today; SendMedal sets that state only after the send succeeds.
 */
using UnityEngine;

public class FriendItemUI : MonoBehaviour {
#region Properties
public User ThisFriend{ get; private set; }
#endregion
#region CacheObject

[SerializeField]
	private UILabel userName;
	[SerializeField]
	private UILabel userLevel;
	[SerializeField]
	private UILabel teamPower;
	
	[SerializeField]
	private GameObject medalButton;
	[SerializeField]
	private GameObject rankInfo;
	[SerializeField]
	private GameObject myselfFrame;
	[SerializeField]
	private UISprite headIcon;



#endregion
	#region MonoBehaviour Function
	// Use this for initialization
	void Start () {
		UIEventListener.Get (medalButton).onClick += SendMedal;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion

	#region Public Function

	public void AssignUser(User usr,int rank){
		ThisFriend = usr;
		userName.text = ThisFriend.UserName;
		userLevel.text="Lv."+ThisFriend.CurrentLevel.ToString();
		teamPower.text = ThisFriend.TeamPower.ToString ("0");
		headIcon.spriteName = HeroUIUtil.GetHeadSpriteName (usr.HeadIconID);

		SetRankValue (rank);
		// For the local user the text is replaced with values from User.Me and HeroManager's
		// current team power.
		if(usr.UserID == User.Me.UserID) {
			myselfFrame.SetActive(true);
			medalButton.SetActive(false);
			userName.text = User.Me.UserName;
			userLevel.text = "Lv."+User.Me.CurrentLevel.ToString();
			teamPower.text = HeroManager.SharedInstance.GetCurrentTeamPower().ToString("0");
			headIcon.spriteName = HeroUIUtil.GetHeadSpriteName (User.Me.HeadIconID);
		}
		else {
			myselfFrame.SetActive(false);
			medalButton.SetActive(true);
			if(usr.IsMedalSendToday)
			{
				// Both spriteName and the UIButton normalSprite are set, so the button's state
				// changes do not bring back the other sprite.
				medalButton.GetComponent<UISprite>().spriteName="UI_b_6_2";
				medalButton.GetComponent<UIButton>().normalSprite="UI_b_6_2";
				medalButton.GetComponent<BoxCollider>().enabled=false;
			}
			else
			{
				medalButton.GetComponent<UISprite>().spriteName="UI_b_6";
				medalButton.GetComponent<UIButton>().normalSprite="UI_b_6";
				medalButton.GetComponent<BoxCollider>().enabled=true;
			}
		}
	}

	void SendMedal (GameObject button)
	{
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
		// This runs only when the send succeeds; until then the button and the IsMedalSendToday
		// flag are unchanged.
		System.Action sendSucceed=delegate() {
			medalButton.GetComponent<UISprite>().spriteName="UI_b_6_2";
			medalButton.GetComponent<UIButton>().normalSprite="UI_b_6_2";
			ThisFriend.IsMedalSendToday=true;
			medalButton.GetComponent<BoxCollider>().enabled=false;
			TaskManager.SharedInstance.GivelifeOnce();
		};
		FriendsManager.SharedInstance.CustomSendMedalToFriend (ThisFriend.UserID, sendSucceed);

	}

	/// <summary>
	/// Hides every rank child, then shows the child named after the rank for 1 to 3, or else
	/// "rankLabel" with the number. For example, rank 2 shows child "2", and rank 7 shows the label
	/// "7".
	/// </summary>
	private void SetRankValue(int rank){
		for (int i=0; i<rankInfo.transform.childCount; i++) {
			rankInfo.transform.GetChild(i).gameObject.SetActive(false);
		}
		if (rank <= 3) {
			rankInfo.transform.FindChild(rank.ToString()).gameObject.SetActive(true);
		}
		else {
			rankInfo.transform.FindChild("rankLabel").gameObject.SetActive(true);
			rankInfo.transform.FindChild("rankLabel").gameObject.GetComponent<UILabel>().text=
				rank.ToString();
		}
	}


	#endregion
}
