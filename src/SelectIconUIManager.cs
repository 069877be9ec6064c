/*
 * Builds one tile per hero, names each "hero" plus its index so ChangeIcon can parse it back, and
 * parks the Hook marker on the tile of the current head icon. The marker moves again whenever
 * ChangeIconEvent fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectIconUIManager : MonoBehaviour 
{
	[SerializeField]
	GameObject SingleIcon;
	
	[SerializeField]
	GameObject Iconlistbg;
	
	[SerializeField]
	GameObject Hook;
	
	[SerializeField]
	GameObject CHQuitButton;
	
	List<GameObject> IconList;
	
	void Awake()
	{
		// The list is created in Awake so it exists before Start fills it.
		IconList = new List<GameObject>();
	}
	
	// Use this for initialization
	void Start () 
	{
		SettingManager.SharedInstance.ChangeIconEvent += RefreshHeadIcon;
		
		UIEventListener.Get(CHQuitButton).onClick += (GameObject game) =>
		{
			this.gameObject.SetActive(false);
		};
		
		InitializeIcon();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	public void InitializeIcon()
	{
		for(int i=0; i<HeroManager.SharedInstance.AllHeroInfo.Count; i++)
		{
			GameObject Icon = Instantiate(SingleIcon) as GameObject;
			Icon.GetComponent<SelectIcon>().GetIcon(HeroManager.SharedInstance.AllHeroInfo[i]);
			Icon.transform.parent = Iconlistbg.transform;
			
			// Tiles form four columns 200 apart: tile 5 lands at x 200, y -200.
			Icon.transform.localPosition = new Vector3(i%4*200, -(i/4)*200, 0);
			Icon.transform.localScale = new Vector3(1,1,1);
			Icon.name = "hero"+i.ToString();
			IconList.Add(Icon);
		}
		
		setHook();
		
		
	}
	
	public void RefreshHeadIcon()
	{
		setHook();
	}
	
	private void setHook()
	{
		int currentheadid = User.Me.HeadIconID;
		// HeadIconID is used as an index into IconList, so it must be between 0 and the hero count
		// minus 1; any other value throws.
		Hook.transform.parent = IconList[currentheadid].transform;
		
		Hook.transform.localPosition = new Vector3(53.0f, -52.0f, 0f);
	}
	
	void OnEnable()
	{
		
	}
}
