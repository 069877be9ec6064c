/*
 * Runs the paid rename dialog. Start wires the close and confirm buttons and fills the labels. The
 * confirm button raises the server wait indicator and passes the typed text to ChangeName.
 * ChangeName rejects empty, forbidden, spaced, over-long or unaffordable names with a message and
 * cancels the wait itself. Otherwise it asks UserManager to rename, and on success the callback
 * charges ChangeNameCost and calls RefreshUI, which cancels the wait.
 */
using UnityEngine;

/// <summary>
/// Paid rename dialog: checks the input and the diamonds, asks the server to rename, then charges the diamonds.
/// </summary>
public class ChangeNameUIManager : MonoBehaviour 
{
	
	[SerializeField]
	GameObject CloseButton;
	
	[SerializeField]
	GameObject ChangeNameBg;
	
	[SerializeField]
	UILabel OriName;
	
	[SerializeField]
	GameObject SwapButton;
	
	[SerializeField]
	GameObject NewName;
	
	[SerializeField]
	GameObject NewNameInput;
	
	[SerializeField]
	UILabel ChangeNamePrice;
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(CloseButton).onClick += (GameObject settingbg) => 
		                        {
			                        ChangeNameBg.gameObject.SetActive(false);
		                        };
		UIEventListener.Get(SwapButton).onClick += SwapName;
		
		Initial();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Initial()
	{
		OriName.text = User.Me.UserName;
		// The input accepts up to 20 characters, but ChangeName rejects anything over 10, so a
		// name of 11 to 20 characters can be typed and is then refused.
		NewNameInput.GetComponent<UIInput>().characterLimit = 20;
		
		// Shows the same ChangeNameCost value (50 in SettingManager) that ChangeName checks and
		// spends.
		ChangeNamePrice.text = SettingManager.SharedInstance.ChangeNameCost.ToString();
	}
	
	void SwapName(GameObject game)
	{
		// The wait indicator goes up before validation, so each early return in ChangeName must
		// cancel it.
		ServerManager.SharedInstance.WaitingForServerResponce();
		ChangeName(NewNameInput.GetComponent<UIInput>().value);
	}
	
	public void RefreshUI()
	{
		OriName.text = User.Me.UserName;
		NewName.GetComponent<UILabel>().text = string.Empty;
		NewNameInput.GetComponent<UIInput>().value = string.Empty;
		
		
		// This runs right after SpendDiamond in ChangeName's success callback, so the save follows
		// the charge.
		ServerDataManager.SharedInstance.SaveGameData();
		ServerManager.SharedInstance.CancelWaitingForResponce();
	}
	
	
	public void ChangeName(string name)
	{
		if(name == string.Empty || name == null)
		{
			MessageBox.SharedInstance.ShowShortMessage("请输入你的名字！");
			ServerManager.SharedInstance.CancelWaitingForResponce();
			return;
		}
		
		if(RandomNameManager.SharedInstance.IsNameContainForbiddenWord(name))
		{
			MessageBox.SharedInstance.ShowShortMessage("您输入的名字包含敏感或非法字符");
			ServerManager.SharedInstance.CancelWaitingForResponce();
			return;
		}
		
		// Any space, for example in "a b", is refused with the same message as a forbidden word.
		if(name.Contains(" "))
		{
			MessageBox.SharedInstance.ShowShortMessage("您输入的名字包含敏感或非法字符");
			ServerManager.SharedInstance.CancelWaitingForResponce();
			return;
		}
		
		// Length counts UTF-16 characters: a 10-character name passes and an 11-character name is
		// refused.
		if(name.Length>10)
		{
			MessageBox.SharedInstance.ShowShortMessage("超过长度限制");
			ServerManager.SharedInstance.CancelWaitingForResponce();
			return;
		}
		
		// Diamonds are spent only once the server has taken the new name.
		if(User.Me.CurrentDiamond>=SettingManager.SharedInstance.ChangeNameCost)
		{
			// The check is >=, so a balance exactly equal to the cost is enough.
			UserManager.SharedInstance.ChangeDisplayName(name, () => {
				User.Me.SpendDiamond(SettingManager.SharedInstance.ChangeNameCost);
				DataAnalysisManager.SharedInstance.OnUseDiamond(SettingManager.SharedInstance.ChangeNameCost, "花钻石改名");
				RefreshUI();
			});
		}
		else
		{
			MessageBox.SharedInstance.ShowShortMessage("钻石不足");
			ServerManager.SharedInstance.CancelWaitingForResponce();
		}
	}
	
	
}
