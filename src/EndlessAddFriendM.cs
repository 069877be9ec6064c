/*
 * Shows a popup with a hero's head and its owner's name, and can send that owner a friend request.
 * Both sending the request and closing play the scale tween backwards and reset the one-game bonus
 * info in EndlessModeManager. The object is destroyed 0.3 s later.
 */
using UnityEngine;

public class EndlessAddFriendM : MonoBehaviour
{
	[SerializeField] private TweenScale _mainTw;
	[SerializeField] private FriendHeroHead _fHead;
	[SerializeField] private UILabel friendName;
	User friendInfo;
	void Start ()
	{
	}
	
	/// <summary>
	/// Must run before AddFriend or Close, because both use the stored owner.
	/// </summary>
	public void SetInfo(HeroInfo _hInfo,User owner)
	{
		this._fHead.SetInfo(_hInfo);
		this.friendInfo=owner;
		this.friendName.text=this.friendInfo.UserName;
	}

	public void AddFriend()
	{
		FriendsManager.SharedInstance.CustomSendFriendRequest(this.friendInfo.UserID);
		Close();
	}
	
	public void Close()
	{
		_mainTw.PlayReverse();
		EndlessModeManager.SharedInstance.ResetOneGameBonusInfo();
		// The delay lets the reverse tween play before the popup is destroyed.
		Invoke("Destroy",0.3f);
	}
	
	public void Destroy()
	{
		Destroy(gameObject);
	}
}
