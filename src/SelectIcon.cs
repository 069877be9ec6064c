/*
 * Represents one hero tile in the head-icon picker. GetIcon chooses the sprite and enables clicks
 * only for unlocked heroes. A click passes the tile to SettingManager.ChangeIcon, which parses the
 * hero index from the tile name set by SelectIconUIManager.
 */
using UnityEngine;

public class SelectIcon : MonoBehaviour 
{
	[SerializeField]
	GameObject SelectIconManager;
	
	[SerializeField]
	GameObject Hook;
	
	[SerializeField]
	UISprite HeroPic;
	
	string HeroHeadName;
	
	public int heroid
	{
		get;
		private set;
	}
	
	// Use this for initialization
	void Start () 
	{		
			UIEventListener.Get(this.gameObject).onClick += SettingManager.SharedInstance.ChangeIcon;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void GetIcon(HeroInfo thisheroinfo)
	{
		if(thisheroinfo.IsUnlocked)
		{
			GetComponent<BoxCollider>().enabled = true;
				
			// Sprite names are one-based: HeroID 0 uses "Hero_1", and the locked version adds
			// "_2".
			HeroPic.spriteName = "Hero_" + (thisheroinfo.HeroID + 1);
		}
		else if(!thisheroinfo.IsUnlocked)
		{
			HeroPic.spriteName = "Hero_" + (thisheroinfo.HeroID + 1) + "_2";
			GetComponent<BoxCollider>().enabled = false;
		}
	}
	
}
