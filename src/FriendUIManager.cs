/*
 * Friends window with two tabs, a friend page and a search page, switched by OpenPage according to
 * the clicked button's name. The singleton is looked up lazily with GameObject.Find on
 * "FriendUIManager". If nothing is found it logs and returns null, then tries again on the next
 * access.
 */
using UnityEngine;

public class FriendUIManager : MonoBehaviour {
	#region Singleton
	private static FriendUIManager instance;
	public static FriendUIManager SharedInstance{
		get{
			// Unity's null check also treats a destroyed instance as null, so the lookup runs
			// again in that case.
			if (instance == null) {
				GameObject obj = GameObject.Find("FriendUIManager");	
				
				if (obj != null)
					instance = obj.GetComponent<FriendUIManager>();
				else
					Debuger.Log("FriendUIManager GameObject Not found");
			}
			return instance;
		}
	}
	#endregion
	#region CacheObject
	#region UI Element
	[SerializeField]
	private GameObject closeButton;
	[SerializeField]
	private GameObject friendButton;
	[SerializeField]
	private GameObject searchButton;
	
	[SerializeField]
	private GameObject friendPage;
	[SerializeField]
	private GameObject searchPage;
	#endregion
	#endregion
	#region Monobehaviour Function
	// Use this for initialization
	void Start () {
		// Assigning with = replaces any other onClick delegates on these buttons.
		UIEventListener.Get (closeButton).onClick = ClosePage;
		UIEventListener.Get (friendButton).onClick = OpenPage;
		UIEventListener.Get (searchButton).onClick = OpenPage;

	}


	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable(){
		GetComponent<TweenPosition> ().ResetToBeginning ();
		GetComponent<TweenPosition> ().Play ();
	}


	private void ClosePage(GameObject button){
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
		gameObject.SetActive (false);
	}

	private void OpenPage(GameObject button){
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
		// Branches on the GameObject names "FriendButton" and "SearchButton"; any other name only
		// plays the sound.
		switch (button.name) {
		case "FriendButton":
			// The chosen tab gets UI_a_8_2 and the other gets UI_a_8_1; both spriteName and
			// normalSprite are set so the UIButton keeps the new look.
			friendButton.GetComponent<UISprite>().spriteName="UI_a_8_2";
			friendButton.GetComponent<UIButton>().normalSprite="UI_a_8_2";
			searchButton.GetComponent<UISprite>().spriteName="UI_a_8_1";
			searchButton.GetComponent<UIButton>().normalSprite="UI_a_8_1";
			friendPage.SetActive(true);
			searchPage.SetActive(false);
			break;
		case "SearchButton":
			friendButton.GetComponent<UISprite>().spriteName="UI_a_8_1";
			friendButton.GetComponent<UIButton>().normalSprite="UI_a_8_1";
			searchButton.GetComponent<UISprite>().spriteName="UI_a_8_2";
			searchButton.GetComponent<UIButton>().normalSprite="UI_a_8_2";
			friendPage.SetActive(false);
			searchPage.SetActive(true);
			break;
		default:
			break;
		}


	}	
	#endregion

	public void ResetRecomFriendList(){
		// GetComponent works on an inactive object, so this reaches RecomFriendUI even when the
		// search tab is hidden.
		searchPage.GetComponent<RecomFriendUI> ().ResetRecomFriendList ();
	}








}
