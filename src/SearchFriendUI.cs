/*
 * Search panel that slides in each time it is enabled, shows the player's own user ID, and looks
 * up another user by the ID typed into its label. A successful lookup opens the find-friend page
 * filled with that user and hides this panel; the close button just hides it.
 */
using UnityEngine;

public class SearchFriendUI : MonoBehaviour {

	#region 序列化成员
	[SerializeField]
	GameObject searchButton;
	[SerializeField]
	GameObject closeButton;
	[SerializeField]
	UILabel IDToBeSearched;
	[SerializeField]
	GameObject findFriendPage;
	[SerializeField]
	UILabel myUserID;
	#endregion

	// Use this for initialization
	void Start () {
		InitializeButtonEvent ();
		myUserID.text = User.Me.UserID.ToString ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable()
	{
		// Rewinding before Play makes the slide-in tween run again on every enable, not only the
		// first.
		GetComponent<TweenPosition> ().ResetToBeginning ();
		GetComponent<TweenPosition> ().Play ();
	}

	void InitializeButtonEvent()
	{
		UIEventListener.Get (searchButton).onClick += SearchFriend;
		UIEventListener.Get (closeButton).onClick += (GameObject button) => {
			gameObject.SetActive (false);
		};
	}

	void SearchFriend(GameObject button)
	{
		System.Action<User> delCall = (User user)=>{
			//搜索成功
			findFriendPage.SetActive (true);
			findFriendPage.GetComponent<FindFriendUI> ().AssignInfo (user.UserID, user.UserName, user.CurrentLevel, user.TeamPower, user.HeadIconID);
			gameObject.SetActive (false);
		};
		// The ID comes from the label text, parsed by FileHelper.ParseInt.
		FriendsManager.SharedInstance.CustomSearchUserByID (FileHelper.ParseInt(IDToBeSearched.text), delCall);
	}
}
