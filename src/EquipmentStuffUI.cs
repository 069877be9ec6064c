/*
 * Lists the player's equipment as upgrade stuff and holds the static SelectExp and ReachMax, which
 * the tiles and the current-equipment panel share. RefreshAllStuff clears the old tiles, sorts the
 * user's equipment list and creates one tile per entry from an inactive prefab. Grid layout is
 * deferred to LateUpdate through the needReposition flag. OnDisable resets SelectExp to 0.
 */
using UnityEngine;

public class EquipmentStuffUI : MonoBehaviour {
	#region Properties
	/// <summary>
	/// The running total of ExpOfferedWhenEaten over the selected tiles; each tile adds its value
	/// on select and subtracts it on deselect.
	/// </summary>
	public static double SelectExp;
	public static bool ReachMax;

	#endregion
	#region CacheObject
	#region UIElement
	[SerializeField]
	private GameObject stuffPrefab;
	[SerializeField]
	private GameObject stuffList;
	[SerializeField]
	private GameObject Equipment_PointerInSelectStuff;
	[SerializeField]
	private GameObject closeButton;

	#endregion
	#endregion
	#region MonoBehaviour Function
	private bool needReposition;
	private float deltaX;
	private float deltaY;
	// Use this for initialization
	void Start () {
		// The prefab stays inactive under the list as a template, and its local position becomes
		// the grid's starting point.
		stuffPrefab.SetActive (false);
		stuffList.GetComponent<UIGrid> ().startPosition = stuffPrefab.transform.localPosition;
		// Width and height come from the same call, so the cells are square.
		stuffList.GetComponent<UIGrid> ().cellWidth = UIHelper.GetAdjustValue (205f, 150f);
		stuffList.GetComponent<UIGrid> ().cellHeight = UIHelper.GetAdjustValue (205f, 150f);
		InitializeEvent ();
	}

	void OnEnable(){
		needReposition = true;
		// In the "Enhance" tutorial the pointer shows and the close button's collider is disabled;
		// the upgrade event handler re-enables the collider.
		if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Enhance") {
			Equipment_PointerInSelectStuff.SetActive(true);
			closeButton.GetComponent<BoxCollider>().enabled=false;
		} else {
			Equipment_PointerInSelectStuff.SetActive(false);
			closeButton.GetComponent<BoxCollider>().enabled=true;
		}
	}

	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable(){
		SelectExp = 0;
	}

	/// <summary>
	/// At most one grid reposition and scroll reset happen per frame, however many times Reposition
	/// was called.
	/// </summary>
	void LateUpdate () {
		if (needReposition) {
			needReposition = false;
			stuffList.GetComponent<UIGrid>().Reposition();
			stuffList.GetComponent<UIScrollView> ().ResetPosition ();
		}
	}

	private void InitializeEvent(){
		EquipmentUIManager.SharedInstance.StuffEquipmentSelectEvent += delegate() {
			if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Enhance") {
				Equipment_PointerInSelectStuff.SetActive(false);
			}
		};
		EquipmentUIManager.SharedInstance.UpgradeEquipmentEvent +=delegate(EquipmentInfo equip) {
			closeButton.GetComponent<BoxCollider>().enabled=true;
			closeButton.GetComponent<UISprite>().color=Color.white;
		};
	}
	#endregion

	public void Reposition(){
		needReposition = true;
	}

	public void RefreshAllStuff(){
		ClearCurrentList ();
		User.Me.AllEquipmentList.Sort (new GradeComparer ());

		if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Enhance") {
			// In the tutorial, a copy of the first weapon goes to the front of the user's own list
			// after sorting, so it becomes the first tile.
			User.Me.AllEquipmentList.Insert(0,EquipmentManager.SharedInstance.AllWeaponList [0].Copy ());
		}

		for (int i=0; i<User.Me.AllEquipmentList.Count; i++) {
			CreateOneStuff(User.Me.AllEquipmentList[i]);
		}
	
		
	}

	public void CreateOneStuff(EquipmentInfo equip){
		GameObject stuff = Instantiate (stuffPrefab) as GameObject;
		stuff.SetActive (true);
		stuff.transform.SetParent (stuffList.transform);
		stuff.transform.localScale = new Vector3 (1, 1, 1);
		stuff.transform.localPosition = new Vector3 (0, 0, 0);
		stuff.GetComponent<EquipmentStuffItemUI> ().AssignEquipment (equip);
		// Clearing the anchors lets the grid alone position the tile.
		stuff.GetComponent<UISprite>().SetAnchor((GameObject)null,0,0,0,0);
	}

	public void ClearCurrentList(){
		for (int i=0;i<stuffList.transform.childCount;i++) {
			GameObject temp=stuffList.transform.GetChild(i).gameObject;
			// Children named "StuffItem" are kept. Destroy takes effect at frame end, so
			// childCount does not change during the loop and every other child is reached.
			if(temp.name != "StuffItem"){
				Destroy(temp);
			}
		}
	}
}
