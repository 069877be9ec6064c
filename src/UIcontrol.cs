/*
 * Fills one hero card in a fight-order UI from a HeroInfo: name, power, level and order labels,
 * class and grade sprites, star icons, and a 3D hero model moved under the card. setinfo or
 * Refresh stores the HeroInfo, writes the labels and sprites, then calls gethero, which takes the
 * model from MainMenuHeroShow's FightUIHeroList, puts it under the "hero" child on layer 5 and
 * poses it. The order label reads positionID from a moveto1 component on the same object.
 * OnDisable undoes the hiding that gethero does for a few hero IDs and turns off the render-queue
 * modifier.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIcontrol : MonoBehaviour {
	
	[SerializeField]
	private UILabel heroName;
	
	[SerializeField]
	private UILabel capacity;
	
	[SerializeField]
	private UILabel level;
	
	[SerializeField]
	private UILabel order;
	
	// 英雄颜色
	[SerializeField]
	private UISprite upleft;
	
	// 英雄类型
	[SerializeField]
	private UISprite uiright;
	
	// 公主皇冠
	[SerializeField]
	private UISprite Crown;
	
	/// <summary>
	/// Set only by setinfo; Refresh and gethero read it, so setinfo must run first on each card.
	/// </summary>
	public HeroInfo ThisHeroInfo { get; private set; }
	
	private Transform InnerUI;
	
	private GameObject Game;
	/// <summary>
	/// Holds the modifier last attached by gethero so OnDisable can switch it off.
	/// </summary>
	private RenderQueueModifier RQM;
	// Use this for initialization
	private void Start () {
		InnerUI = transform.Find("innerUI");
		Game = GameObject.Find("Game");
		HeroModel = GameObject.Find("HeroModelsInFightUI").transform;
	}
	
	// Update is called once per frame
	private void Update () {
		
	}
	
	private void getinfo(){
		
		List<HeroInfo> sortedHeroList = HeroManager.SharedInstance.GetSortedHeroList(false);
		
	}
	
	/// <summary>
	/// A HeroID of 0 shows the player's own user name in place of a hero name.
	/// </summary>
	public void setinfo(HeroInfo heroinfo){
		
		ThisHeroInfo = heroinfo;
		
		if(ThisHeroInfo.HeroID == 0)
		{
			heroName.GetComponent <UILabel>().text = User.Me.UserName;
		}
		else
		{
			heroName.GetComponent <UILabel>().text = ThisHeroInfo.HeroName;
		}
		// The int cast truncates, so 1234.9 shows "1234"; Refresh formats the float directly,
		// where "0" rounds it to "1235".
		capacity.GetComponent <UILabel>().text = ((int)ThisHeroInfo.CurrentPower).ToString("0");
		level.GetComponent <UILabel>().text = ThisHeroInfo.HeroLevel.ToString();
		// positionID is zero-based, so slot 0 shows "1".
		order.GetComponent <UILabel>().text = (this.GetComponent <moveto1>().positionID+1).ToString();
		
		// A type with no case here keeps whatever sprite the card already had.
		switch (ThisHeroInfo.HeroType)
		{
		case HeroType.Warrior:
			uiright.GetComponent <UISprite>().spriteName = "UI_c_15_1";
			break;
		case HeroType.Arch:
			uiright.GetComponent <UISprite>().spriteName = "UI_c_15_2";
			break;
		case HeroType.Mage:
			uiright.GetComponent <UISprite>().spriteName = "UI_c_15_3";
			break;
		case HeroType.Priest:
			uiright.GetComponent <UISprite>().spriteName = "UI_c_15_4";
			break;
		case HeroType.Princess:
			uiright.GetComponent <UISprite>().spriteName = "UI_c_15_0";
			break;
		}
		
		// Grades S to C map to sprite suffixes 4 down to 1; unlisted grades leave the sprite
		// unchanged.
		switch (ThisHeroInfo.HeroGrade)
		{
		case Grade.S:
			upleft.GetComponent <UISprite>().spriteName = "UI_c_14_4";
		    break;
		case Grade.A:
			upleft.GetComponent <UISprite>().spriteName = "UI_c_14_3";
		    break;
		case Grade.B:
			upleft.GetComponent <UISprite>().spriteName = "UI_c_14_2";
		    break;
		case Grade.C:
			upleft.GetComponent <UISprite>().spriteName = "UI_c_14_1";
		    break;
		}
		gethero(ThisHeroInfo.HeroID);
	}
	
	// 更换出战顺序
	public void ChangePosition(){
		order.GetComponent <UILabel>().text = (this.GetComponent <moveto1>().positionID+1).ToString();
	}
	
	// 显示英雄星级
	private void GetStar(int starnum){
		// Only adds star copies until the "Star" child holds starnum of them; it never removes
		// any, so a lower count leaves the existing stars.
		for (; this.transform.FindChild("Star").childCount < starnum;)
		{
			GameObject star = GameObject.Instantiate(this.star) as GameObject;
			star.transform.parent = this.transform.FindChild("Star").transform;
			star.transform.localScale = new Vector3(1, 1, 1);
		}
		// Enabling the grid afterwards lets it lay out the newly added stars.
		this.transform.FindChild("Star").GetComponent<UIGrid>().enabled = true;
	}
	
	public int Heroid;
	public Transform HeroModel;
	public GameObject star;
	
	/// <summary>
	/// With an unlocked Artifact, the "Hero_" model is hidden and the "SuperHero_" model with the
	/// same ID is shown instead; otherwise the "Hero_" model is used.
	/// </summary>
	public void gethero(int para)
	{
		Heroid = para ;
		
		if (ThisHeroInfo.Artifact != null&&ThisHeroInfo.Artifact.IsUnlocked)
		{
			MainMenuHeroShow.SharedInstance.FightUIHeroList["Hero_"+Heroid.ToString()].gameObject.SetActive(false);
			
			GameObject Hero = MainMenuHeroShow.SharedInstance.FightUIHeroList["SuperHero_"+Heroid.ToString()];
			if (Hero != null)
			{
				Hero.transform.parent = transform.FindChild("hero").transform;
				Hero.gameObject.SetActive(true);
				
				// Layer 5 is Unity's built-in UI layer.
				SetLayer(Hero, 5);
				// This branch also turns off the model's collider; the other branch leaves it on.
				Hero.GetComponent<Collider>().enabled = false;
				
				// Added only when missing, so repeated calls reuse one modifier.
				if (Hero.gameObject.GetComponent<RenderQueueModifier>() == null)
				{
					Hero.gameObject.AddComponent<RenderQueueModifier>();
				}
				RQM = Hero.gameObject.GetComponent<RenderQueueModifier>();
				
				RQM.m_target = this.GetComponent<UISprite>();
				Hero.GetComponent<HeroShow>().enabled=false;
				// Both branches give the model the same pose and a scale of 300.
				Hero.transform.localPosition = new Vector3(-3f, -147f, -328f);
				Hero.transform.localRotation = Quaternion.Euler(-1.6f, 119.6f, -0.931f);
				Hero.transform.localScale = new Vector3(300, 300, 300);
				// For IDs 14 and 5 in the artifact form, every object named "Fxs" under this card
				// is hidden; OnDisable shows them again.
				if (para == 14 || para == 5)
				{
					SetFsx(false);
				}
			}
		}
		else
		{
			GameObject Hero = MainMenuHeroShow.SharedInstance.FightUIHeroList["Hero_"+Heroid.ToString()];
			if (Hero != null)
			{
				Hero.transform.parent = transform.FindChild("hero").transform;
				Hero.gameObject.SetActive(true);
				
				SetLayer(Hero, 5);
				Hero.GetComponent<HeroShow>().enabled=false;
				if (Hero.gameObject.GetComponent<RenderQueueModifier>() == null)
				{
					Hero.gameObject.AddComponent<RenderQueueModifier>();
				}
				RQM = Hero.gameObject.GetComponent<RenderQueueModifier>();

				RQM.m_target = this.GetComponent<UISprite>();
				Hero.transform.localPosition = new Vector3(-3f, -147f, -328f);
				Hero.transform.localRotation = Quaternion.Euler(-1.6f, 119.6f, -0.931f);
				Hero.transform.localScale = new Vector3(300, 300, 300);
				if (para == 20)
				{
					// Without the true argument this search skips inactive objects; OnDisable
					// searches with true to re-enable them.
					Transform[] all = this.GetComponentsInChildren<Transform>();
					foreach(Transform trans in all){
						if (trans.gameObject.name == "H_4_3_j")
						{
							trans.gameObject.SetActive(false);
						}
					}
				}
			}
		}
		

	}
	
	public void Refresh()
	{
		if(ThisHeroInfo.HeroID == 0)
		{
			heroName.GetComponent <UILabel>().text = User.Me.UserName;
		}
		else
		{
			heroName.GetComponent <UILabel>().text = ThisHeroInfo.HeroName;
		}
		capacity.GetComponent <UILabel>().text = ThisHeroInfo.CurrentPower.ToString("0");
		level.GetComponent <UILabel>().text = ThisHeroInfo.HeroLevel.ToString();
		order.GetComponent <UILabel>().text = (this.GetComponent <moveto1>().positionID+1).ToString();
		
		switch (ThisHeroInfo.HeroType)
		{
		case HeroType.Warrior:
			uiright.GetComponent <UISprite>().spriteName = "UI_c_15_1";
			break;
		case HeroType.Arch:
			uiright.GetComponent <UISprite>().spriteName = "UI_c_15_2";
			break;
		case HeroType.Mage:
			uiright.GetComponent <UISprite>().spriteName = "UI_c_15_3";
			break;
		case HeroType.Priest:
			uiright.GetComponent <UISprite>().spriteName = "UI_c_15_4";
			break;
		case HeroType.Princess:
			uiright.GetComponent <UISprite>().spriteName = "UI_c_15_0";
			break;
		}
		
		switch (ThisHeroInfo.HeroGrade)
		{
		case Grade.S:
			upleft.GetComponent <UISprite>().spriteName = "UI_c_14_4";
		    break;
		case Grade.A:
			upleft.GetComponent <UISprite>().spriteName = "UI_c_14_3";
		    break;
		case Grade.B:
			upleft.GetComponent <UISprite>().spriteName = "UI_c_14_2";
		    break;
		case Grade.C:
			upleft.GetComponent <UISprite>().spriteName = "UI_c_14_1";
		    break;
		}
		// Unlike setinfo, Refresh also builds the star row before placing the model.
		GetStar(ThisHeroInfo.HeroRank);
		gethero(ThisHeroInfo.HeroID);
		
	}

	// 子物体层级设置与父物体相同
	private void SetLayer(GameObject obj, int layID)
	{
		// GetComponentsInChildren without true skips inactive descendants, so those keep their old
		// layer.
		obj.layer = layID;
		Transform[] all = obj.GetComponentsInChildren<Transform>();
		
		for (int i = 0; i < all.Length; i++)
		{
			all[i].gameObject.layer = layID;
		}
	}
	
	// 英雄隐藏时使模型层级恢复为原始层级
	private void OnDisable()
	{
		// RQM stays null if gethero never found a model.
		if (RQM != null)
		{
			RQM.enabled=false;
		}
		
		SetFsx(true);
		
		// Includes inactive objects, because the ones hidden in gethero are inactive by now.
		Transform[] all = this.GetComponentsInChildren<Transform>(true);
		foreach(Transform trans in all)
		{
			if (trans.gameObject.name == "H_4_3_j")
			{
				trans.gameObject.SetActive(true);
			}
		}
	}

	private void SetFsx(bool isPresent)
	{
		// Searches this card's whole hierarchy, so "Fxs" objects that are already inactive
		// are found here too.
		Transform[] all = this.GetComponentsInChildren<Transform>(true);
		
		foreach(Transform trans in all)
		{
			if (trans.gameObject.name == "Fxs")
			{
				trans.gameObject.SetActive(isPresent);
			}
		}
	}

	// 设置公主
	public void SetPrincess(){
		// Nothing in this class hides the crown again.
		Crown.gameObject.SetActive(true);
	}
}
