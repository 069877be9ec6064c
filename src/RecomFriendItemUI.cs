/*
 * One row in the recommended-friends list. AssignRecommendUser fills the name, level, truncated
 * team power and head icon from a User. The add button sends a friend request for that user
 * through FriendsManager.
 */
using UnityEngine;

public class RecomFriendItemUI : MonoBehaviour
{
	#region Serialize members
	[SerializeField] UILabel userName;
	[SerializeField] UILabel userLevel;
	[SerializeField] UILabel teamPower;
	[SerializeField] UISprite headIcon;

	[SerializeField] GameObject addFriendButton;
	#endregion

	public User ThisFriend{get; private set;}

	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(addFriendButton).onClick += AddRecommendUser;
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void AssignRecommendUser(User usr, int positionID)
	{
		ThisFriend = usr;
		userName.text = ThisFriend.UserName;
		userLevel.text = "Lv." + ThisFriend.CurrentLevel.ToString();
		teamPower.text = ((int)ThisFriend.TeamPower).ToString();
		headIcon.spriteName = HeroUIUtil.GetHeadSpriteName (usr.HeadIconID);
	}


	void AddRecommendUser(GameObject button)
	{
		GameSoundManager.SharedInstance.GetSound ("BtnClick").Play ();
		// Passed as the request callback: the row destroys itself and FriendUIManager resets the
		// list.
		System.Action delCall = () => {
			Destroy(this.gameObject);
			FriendUIManager.SharedInstance.ResetRecomFriendList();
		};
		FriendsManager.SharedInstance.CustomSendFriendRequest(ThisFriend.UserID, delCall);
	}
}
