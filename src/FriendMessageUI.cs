/*
 * One inbox message row built from a KiiObject. RefreshUI parses the "Type" field into
 * GameMessageType, fills in the sender icon, name and description, and then, per type, sets the
 * title, the reward icon and a callback. Accept passes the message and that callback to
 * InBoxManager.HandleMessage. Friend requests also get a reject button, which deletes the message
 * on the server and removes it from FriendsMessages.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;

public class FriendMessageUI : MonoBehaviour {
#region Properties
public KiiObject ThisMessage{ get; private set; }
#endregion
#region CacheObject
#region UI Component
	[SerializeField]
	private UISprite icon;
	[SerializeField]
	private UILabel titleType;
	[SerializeField]
	private UILabel senderName;
	[SerializeField]
	private UILabel messageText;

#endregion
#region UI element
		
	[SerializeField]
	private GameObject acceptButton;
	[SerializeField]
	private GameObject cancelButton;
#endregion
	[SerializeField]
	private UISprite contentIcon;
	[SerializeField]
	private UILabel contentLabel;
#endregion
	#region MonoBehaviour Function
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion
	public void AssignMessageContent(KiiObject obj){
		ThisMessage = obj;
		RefreshUI (obj);
	}

	private void RefreshUI(KiiObject obj){
		// The default is an empty callback, so types without a case still pass a delegate to
		// HandleMessage.
		System.Action callBack = delegate() {
			
		};
		string type = obj.GetString ("Type");
		// Enum.Parse is case-sensitive and throws if the "Type" text matches no GameMessageType
		// member.
		GameMessageType messageType = (GameMessageType)System.Enum.Parse (typeof(GameMessageType), type);
		// The reject button is hidden by default; only friend requests show it again.
		cancelButton.SetActive (false);
		icon.spriteName = HeroUIUtil.GetHeadSpriteName (obj.GetInt ("HeadIcon"));
		messageText.text = obj.GetString ("Description");
		senderName.text = obj.GetString ("UserDisplayName");
		switch (messageType) {
		case GameMessageType.FriendRequest:
			titleType.text = "[好友]";
			SetContentExtraIconShow(false);
			cancelButton.SetActive(true);
			UIEventListener.Get(cancelButton).onClick=RejectFriendRequest;
			callBack=delegate() {
				GameObject.Destroy(this.gameObject);
				InBoxUI.SharedInstance.RefreshFriendMessage();
			};
			break;
		case GameMessageType.HeroLend:
			titleType.text = "[助战]";
			SetContentExtraIconShow(true);
			contentIcon.GetComponent<UISprite>().spriteName="UI_b_7_2";
			// The same RewardPrice string is shown here and, on accept, parsed with
			// FileHelper.ParseDouble, added as gold and saved.
			contentLabel.GetComponent<UILabel>().text="x "+obj.GetString("RewardPrice");
			callBack=delegate() {
				GameObject.Destroy(this.gameObject);
				InBoxUI.SharedInstance.RefreshFriendMessage();
				User.Me.AddGold(FileHelper.ParseDouble(obj.GetString("RewardPrice")));
				ServerDataManager.SharedInstance.SaveGameData();
			};
			break;
		case GameMessageType.MedalSend:
			titleType.text = "[苹果]";
			SetContentExtraIconShow(true);
			contentIcon.GetComponent<UISprite>().spriteName="UI_b_7_3";
			// Medal messages always show a fixed amount of 2.
			contentLabel.GetComponent<UILabel>().text="x 2";
			callBack=delegate() {
				InBoxUI.SharedInstance.RefreshFriendMessage();
				GameObject.Destroy(this.gameObject);
			};
			break;
		// Other types keep the previous title and reward icons, and accept passes the empty
		// callback.
		default:
			break;
		}
		// This uses =, so repeated RefreshUI calls on the same object keep a single accept handler.
		UIEventListener.Get (acceptButton).onClick = delegate(GameObject button) {
			GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
			InBoxManager.SharedInstance.HandleMessage (obj, callBack);
		};
	}

	private void RejectFriendRequest(GameObject button){
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
		// The row is removed from the list and destroyed only in the delete callback, after the
		// server delete finishes.
		InBoxManager.SharedInstance.DeleteMessage (ThisMessage.Uri, delegate() {
			InBoxManager.SharedInstance.FriendsMessages.Remove(ThisMessage);
			GameObject.Destroy(this.gameObject);
		});
	}

	private void SetContentExtraIconShow(bool isShow){
		if (isShow) {
			contentIcon.gameObject.SetActive(true);
			contentLabel.gameObject.SetActive(true);
		} else {
			contentIcon.gameObject.SetActive(false);
			contentLabel.gameObject.SetActive(false);
		}
	}
	#region Public Function






	#endregion
}
