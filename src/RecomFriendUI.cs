/*
 * Builds the recommended-friends list. RefreshRecomFriendListUI clears the BetterGrid child,
 * filters FriendsManager's recommendations and instantiates one item prefab per remaining user at
 * a fixed vertical spacing. The refresh button asks FriendsManager for new recommendations,
 * showing a waiting indicator and blocking repeat clicks until its callback rebuilds the list. The
 * search button parses the typed ID and opens the find-friend page with the result.
 * ResetRecomFriendList re-lays the grid and scroll view at the end of the frame.
 */
using UnityEngine;

public class RecomFriendUI : MonoBehaviour
{
	#region Serialize members
	[SerializeField] Transform recomfFriendList;
	[SerializeField] GameObject recomFriendItemPrefab;
	[SerializeField] GameObject searchButton;
	[SerializeField] UIInput inputID;
	[SerializeField] GameObject findFriendPage;
	[SerializeField] GameObject refreshButton;
	[SerializeField] GameObject waitingResponce;
	#endregion

	bool isRefreshing;
	/// <summary>
	/// Item n sits at y = n * -180, so the third item (n=2) is at y=-360.
	/// </summary>
	float recomfriendItemDeltaY = -180; //besterGrid item internal distance.

	// Use this for initialization
	void Start ()
	{
		RefreshRecomFriendListUI ();
		UIEventListener.Get (searchButton).onClick = this.SearchFriend;
		UIEventListener.Get (refreshButton).onClick = this.RefreshRecomFriendList;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void AddRecommendFriendItem(User user, int number)
	{
		GameObject friend = Instantiate(recomFriendItemPrefab) as GameObject;
		friend.transform.SetParent (recomfFriendList.FindChild ("BetterGrid"));
		friend.transform.localScale = new Vector3 (1, 1, 1);
		friend.transform.localPosition = new Vector3 (0, number * recomfriendItemDeltaY, 0);
		// The position passed to the item is 1-based.
		friend.GetComponent<RecomFriendItemUI>().AssignRecommendUser(user, number+1);
		friend.SetActive (true);
	}
	

	public void RefreshRecomFriendListUI()
	{
		// delete old
		for(int i=0; i<recomfFriendList.FindChild ("BetterGrid").childCount; i++)
		{
			// Destroy is deferred to the end of the frame, so childCount stays the same through
			// this loop and every old item is visited.
			GameObject friend = recomfFriendList.FindChild ("BetterGrid").GetChild (i).gameObject;
			Destroy(friend);
		}
		
		// add new
		//筛选掉已存在的和自己
		System.Collections.Generic.List<User> recomList = new System.Collections.Generic.List<User>();
		for(int i=0; i<FriendsManager.SharedInstance.RecommendUserList.Count; i++)
		{
			User user = FriendsManager.SharedInstance.RecommendUserList[i];
			// Keeps a user only if not already taken, not the current user and not an existing
			// friend: recommendations [A, B, A, Me] give [A, B].
			if(!recomList.Exists(usr => usr.UserID == user.UserID) && User.Me.UserID != user.UserID && !FriendsManager.SharedInstance.MyFriendList.Exists(usr => usr.UserID==user.UserID))
				recomList.Add(FriendsManager.SharedInstance.RecommendUserList[i]);
		}
		for (int i=0; i<recomList.Count; i++) 
		{
			AddRecommendFriendItem (recomList [i], i);
		}
	}

	void SearchFriend(GameObject button)
	{
		GameSoundManager.SharedInstance.GetSound ("BtnClick").Play ();
		System.Action<User> delCall = (User user)=>{
			findFriendPage.SetActive (true);
			findFriendPage.GetComponent<FindFriendUI> ().AssignInfo (user.UserID, user.UserName, user.CurrentLevel, user.TeamPower, user.HeadIconID);

		};
		FriendsManager.SharedInstance.CustomSearchUserByID (FileHelper.ParseInt(inputID.value), delCall);
	}

	void RefreshRecomFriendList(GameObject button)
	{
		// isRefreshing blocks repeat clicks until the callback below clears it.
		if(isRefreshing)
			return;

		GameSoundManager.SharedInstance.GetSound ("BtnClick").Play ();
		waitingResponce.SetActive (true);
		isRefreshing = true;
		System.Action delCall = () => {
			waitingResponce.SetActive (false);
			RefreshRecomFriendListUI ();
			isRefreshing = false;
		};
		// Passes 4 with the callback that hides the waiting indicator, rebuilds the list and
		// clears the flag.
		FriendsManager.SharedInstance.RefreshRecommendUserList (4, delCall);
	}

	public void ResetRecomFriendList()
	{
		System.Action delCall = () => {
			// Deferred to frame end so the grid and scroll position are rebuilt after the frame's
			// destroys have taken effect.
			recomfFriendList.FindChild ("BetterGrid").GetComponent<UIBetterGrid>().ReInitialize();
			recomfFriendList.GetComponent<UIScrollView>().ResetPosition();
		};
		
		StartCoroutine (UIHelper.FrameEndUIAdjust (delCall));
	}
}
