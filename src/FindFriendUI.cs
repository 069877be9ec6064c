/*
 * Popup for a searched user that shows name, level, team power, ID and head icon; the add button
 * sends a friend request for the ID stored by AssignInfo.
 */
using UnityEngine;

public class FindFriendUI : MonoBehaviour {
	#region Properties
	private int friendID;
	private string friendName;
	private int friendLevel;
	private ContestGrade friendGrade;

	#endregion
	#region CacheObject
	#region UIElement
	[SerializeField]
	private GameObject closeButton;
	[SerializeField]
	private GameObject addFriendButton;
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UISprite headIcon; 
	[SerializeField]
	private UILabel teamPower;
	[SerializeField]
	private UILabel userID;
	[SerializeField]
	private UILabel level;
	#endregion
	#endregion
	#region MonoBehaviour Function
	// Use this for initialization
	void Start () {
		UIEventListener.Get (closeButton).onClick += delegate(GameObject button) {
			this.gameObject.SetActive(false);
		};
		UIEventListener.Get (addFriendButton).onClick += AddFriend;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable(){
		// The tween is reset to its start on every enable, so the slide-in replays each time the
		// popup opens.
		GetComponent<TweenPosition> ().ResetToBeginning ();
		GetComponent<TweenPosition> ().Play ();
	}
	#endregion
	private void AddFriend(GameObject button){
		// friendID is whatever AssignInfo stored last, or 0 if it has not run.
		FriendsManager.SharedInstance.CustomSendFriendRequest (friendID);

	}


	#region Public Function
	public void AssignInfo(int userID,string name,int level,double power,int iconID){
		friendID = userID;
		friendLevel = level;
		friendName = name;
		nameLabel.text = friendName;
		this.level.text = level.ToString ();
		// The cast drops the fraction, so a power of 1234.9 shows "1234".
		this.teamPower.text = ((int)power).ToString ();
		this.userID.text = userID.ToString ();
		headIcon.spriteName = HeroUIUtil.GetHeadSpriteName (iconID);
	}






	#endregion
}
