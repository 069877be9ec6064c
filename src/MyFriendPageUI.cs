/*
 * Rebuilds the friend list under the child "BetterGrid" on every enable. It destroys the old rows
 * and creates one FriendItemUI per MyFriendList entry, placed 170 units apart downward and ranked
 * index + 1. At frame end it reinitializes the UIBetterGrid.
 */
using UnityEngine;

public class MyFriendPageUI : MonoBehaviour {
	private float friendItemDeltaY =-170;
	#region CacheObject
	#region UI Element
	[SerializeField]
	private GameObject friendItemPrefab;
	private float friendItemStartX;
	private float friendItemStartY;
	#endregion
	#endregion

	#region MonoBehaviour Function
	void Awake(){

	}
	// Use this for initialization
	void Start () {
		
	}

	void OnEnable(){
		RefreshFriendListUI ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion

	private void AddNewFriendItem(User user,int number){
		GameObject item = Instantiate (friendItemPrefab) as GameObject;
		item.transform.SetParent (transform.FindChild ("BetterGrid"));
		item.transform.localScale = new Vector3 (1, 1, 1);
		
		// For example, index 2 gets y = friendItemStartY - 340 and rank 3.
		item.transform.localPosition = new Vector3(friendItemStartX,friendItemStartY+friendItemDeltaY*number,0);
		
		item.GetComponent<FriendItemUI> ().AssignUser (user,number+1);
		item.SetActive (true); 
	}
	
	
	#region Public Function






	public void RefreshFriendListUI(){

		//删除绘画节点
		for (int i=0; i<transform.FindChild("BetterGrid").childCount; i++) {
			GameObject temp=transform.FindChild("BetterGrid").GetChild(i).gameObject;
			// Destroy is deferred to frame end, so the loop over childCount reaches every old row,
			// and the old rows still exist while the new ones are added.
			Destroy(temp);
		}
		
		for (int i=0; i<FriendsManager.SharedInstance.MyFriendList.Count; i++) {
			AddNewFriendItem(FriendsManager.SharedInstance.MyFriendList[i],i);
		}
		// ReInitialize waits until frame end, after the destroyed rows have actually left the
		// grid.
		StartCoroutine(UIHelper.FrameEndUIAdjust(delegate {
			transform.FindChild ("BetterGrid").GetComponent<UIBetterGrid> ().ReInitialize ();
		}));
	}

	#endregion
}
