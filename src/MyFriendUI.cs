/*
 * Friend list that rebuilds its rows on every enable, 188 units apart downward under "BetterGrid",
 * with each row ranked index + 1. Every frame, Update writes the friend count against a limit of
 * 50 and turns scrolling off when there are fewer than 4 friends.
 */
using UnityEngine;

public class MyFriendUI : MonoBehaviour {


	#region CacheObject
	#region UIProperty
		[SerializeField]
		private Transform friendList;
		[SerializeField]
		private GameObject friendItemPrefab;
		[SerializeField]
		private UILabel friendNumber;
		private float friendItemDeltaY =-188;
	#endregion

	#endregion
	#region MonoBehaviour Function
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		friendNumber.text = "好友数量："+FriendsManager.SharedInstance.MyFriendList.Count.ToString()+"/50";
		// For example, 3 friends disable the scroll view and 4 enable it.
		if (FriendsManager.SharedInstance.MyFriendList.Count<4) {
			friendList.GetComponent<UIScrollView>().enabled=false;
		}else{
			friendList.GetComponent<UIScrollView>().enabled=true;
		}
	}

	void OnEnable(){
		RefreshFriendListUI ();
	}
	#endregion
	private void AddNewFriendItem(User user,int number){
		GameObject item = Instantiate (friendItemPrefab) as GameObject;
		item.transform.SetParent (friendList.FindChild("BetterGrid"));
		item.transform.localScale = new Vector3 (1, 1, 1);
		
		// For example, index 3 is placed at y = -564.
		item.transform.localPosition = new Vector3(0,friendItemDeltaY*number,0);
		
		item.GetComponent<FriendItemUI> ().AssignUser (user,number+1);
		item.SetActive (true); 


	}
	#region Public Function




	public void RefreshFriendListUI(){
		//删除绘画节点
		for (int i=0;i<friendList.FindChild("BetterGrid").childCount;i++) {
			// The old rows are removed at frame end, so they stay until then alongside the newly
			// added rows.
			GameObject temp=friendList.FindChild("BetterGrid").GetChild(i).gameObject;
			Destroy(temp);
		}

		for (int i=0; i<FriendsManager.SharedInstance.MyFriendList.Count; i++) {
			AddNewFriendItem(FriendsManager.SharedInstance.MyFriendList[i],i);
		}
	}	
	#endregion
}
