using UnityEngine;
using System.IO;

public class SettingManager : MonoBehaviour 
{
	public delegate void ChangeIconEventHandler();
	public event ChangeIconEventHandler ChangeIconEvent;
	
	public delegate void ChangeNameEventHandler();
	public event ChangeNameEventHandler ChangeNameEvent;
	

	/// <summary>
	/// Lazily found by looking up a scene object named "SettingManager"; that object must exist
	/// before first access.
	/// </summary>
	static SettingManager instance = null;
	public static SettingManager SharedInstance
	{
		get
		{
			if(instance == null)
			{
				instance = GameObject.Find("SettingManager").GetComponent<SettingManager>();	
			}
			return instance;
		}
	}
	
	public bool Quality{
		get;
		private set;
	}
	public bool Sound{
		get;
		private set;
	}
	public bool Apple{
		get;
		private set;
	}
	public bool System{
		get;
		private set;
	}
	public bool ControlModel{
		get;
		private set;
	}
	public bool HideButton{
		get;
		private set;
	}
	
	public bool isActivityDownLoad{
		get;
		private set;
	}
	
	/// <summary>
	/// A fixed price of 50 diamonds per rename, also shown in the rename dialog.
	/// </summary>
	public int ChangeNameCost
	{
		get
		{
			return 50;
		}
	}
	
	/// <summary>
	/// True only after every listed manager reports its server data downloaded.
	/// </summary>
	public bool IsFJJDataDownLoaded
	{
		get
		{
			return (TreasureBoxManager.SharedInstance.IsServerDataDownLoaded
				&& ActivityManager.SharedInstance.IsActivityKeyDownLoad
				&& ActivityManager.SharedInstance.IsSevendayDownloaded 
				&& PurchaseManager.SharedInstance.IsSMSDownloaded
				&& PurchaseManager.SharedInstance.IsPurchasePriceDownloaded
					&& PurchaseManager.SharedInstance.IsFirstBuyDownloaded 
					&& SuperActivityManager.SharedInstance.IsActivityHandlerDownLoaded);
		}
	}
	
	AudioListener AL = new AudioListener();
	
	MemoryStream MS1;
	public Texture2D thePic;
	
	
	// Use this for initialization
	void Awake () 
	{	
		LoaddataFromLocal();
		
	}
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	}
	
	/// <summary>
	/// Changes the icon.
	/// </summary>
	/// <param name="game">Game.</param>
	public void ChangeIcon(GameObject game)
	{
		// Takes the digits after "hero", so the object named "hero7" gives ID 7.
		int id = FileHelper.ParseInt(game.name.Substring(4, game.name.Length-4));
		User.Me.SetHeadID(id);
		if(ChangeIconEvent!=null)
		{
			ChangeIconEvent();
		}
	}
	
	/// <summary>
	/// Swaps the name.
	/// </summary>
	public void SwapName()
	{
		if(ChangeNameEvent!=null)
		{
			ChangeNameEvent();
		}
	}
	
	/// <summary>
	/// Sets the name of the user.
	/// </summary>
	public void SetUserName()
	{
		
	}
	
	/// <summary>
	/// Changes the quality.
	/// </summary>
	public void ChangeQuality()
	{
		// Change* methods flip a flag and Setting* methods assign one; nothing is persisted until
		// SavedataToLocal is called.
		Quality = !Quality;
	}
	/// <summary>
	/// Settings the quality.
	/// </summary>
	/// <param name="settingQuality">If set to <c>true</c> setting quality.</param>
	public void SettingQuality(bool settingQuality)
	{
		Quality = settingQuality;
	}
	/// <summary>
	/// Changes the sound.
	/// </summary>
	public void ChangeSound()
	{
		Sound = !Sound;	
		PlaySound();
	}
	/// <summary>
	/// Settings the sound.
	/// </summary>
	/// <param name="settingSound">If set to <c>true</c> setting sound.</param>
	public void SettingSound(bool settingSound)
	{
		Sound = settingSound;
		PlaySound();
	}
	/// <summary>
	/// Changes the apple.
	/// </summary>
	public void ChangeApple()
	{
		Apple = !Apple;
	}
	/// <summary>
	/// Settings the apple.
	/// </summary>
	/// <param name="settingApple">If set to <c>true</c> setting apple.</param>
	public void SettingApple(bool settingApple)
	{
		Apple = settingApple;
	}
	/// <summary>
	/// Changes the system.
	/// </summary>
	public void ChangeSystem()
	{
		System = !System;
	}
	/// <summary>
	/// Settings the system.
	/// </summary>
	/// <param name="settingSystem">If set to <c>true</c> setting system.</param>
	public void SettingSystem(bool settingSystem)
	{
		System = settingSystem;
	}
	
	public void ChangeControlModel()
	{
		ControlModel = !ControlModel;
	}
	
	public void SettingControlModel(bool settingControlModel)
	{
		ControlModel = settingControlModel;
	}
	
	public void ChangeHideButton()
	{
		HideButton = !HideButton;
	}
	
	public void SettingHideButton(bool settingHideButton)
	{
		HideButton = settingHideButton;
	}
	
	/// <summary>
	/// Savedatas to local.
	/// </summary>
	public void SavedataToLocal()
	{
		PlayerPrefsX.SetBool("quality", Quality);
		PlayerPrefsX.SetBool("settingsound", Sound);
		PlayerPrefsX.SetBool("settingapple", Apple);
		PlayerPrefsX.SetBool("settingsystem", System);
		PlayerPrefsX.SetBool("controlmodel", ControlModel);
		PlayerPrefsX.SetBool("hidebutton", HideButton);
		Debuger.Log("save settingdata to local!");
	}
	
	/// <summary>
	/// Loadsdatas from local.
	/// </summary>
	public void LoaddataFromLocal()
	{
		// Called from Awake, so settings are loaded before other scripts' Start methods read them.
		Quality = PlayerPrefsX.GetBool("quality");
		Sound = PlayerPrefsX.GetBool("settingsound");
		Apple = PlayerPrefsX.GetBool("settingapple");
		System = PlayerPrefsX.GetBool("settingsystem");
		ControlModel = PlayerPrefsX.GetBool("controlmodel");
		HideButton = PlayerPrefsX.GetBool("hidebutton");
	}
	/// <summary>
	/// Plaies the sound.
	/// </summary>
	public void PlaySound()
	{
		// Sound true pauses all audio, so the flag effectively means muted.
		AudioListener.pause = Sound;
	}
}
