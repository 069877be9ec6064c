/*
 * Drives a hero reveal panel. Enabling it hides the reward button, effects, description and share
 * button, sets ispresent to true and plays Soundeffect; setinfo then fills the name, power, type
 * icon and grade icon, and gethero borrows a 3D model from MainMenuHeroShow's shared
 * FightUIHeroList and parents it under hero. tweenscale grows the panel from 0.1 to full size, and
 * when the tween finishes lightshine reveals the effects, description and share button.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public class UIcontrol1 : MonoBehaviour {
	public GameObject[] prefabs;

	private List<HeroInfo> myhero = new List<HeroInfo>();
	public HeroInfo ThisHeroInfo { get; private set; }
	[SerializeField]
	private GameObject mask;
	[SerializeField]
	private GameObject silveronce;
	[SerializeField]
	private GameObject reward;
	[SerializeField]
	private GameObject hero;
	[SerializeField]
	private UILabel heroName;
	[SerializeField]
	private UILabel capacity;
	[SerializeField]
	private UILabel level;
	[SerializeField]
	private UISprite upleft;
	[SerializeField]
	private UISprite uiright;
	[SerializeField]
	private UIButton heroframe;
	[SerializeField]
	private GameObject rewardbutton;
	[SerializeField]
	private GameObject light1;
	[SerializeField]
	private GameObject describe;
	[SerializeField]
	private GameObject share;
	[SerializeField]
	private GameObject heroeffect;
	private Transform InnerUI;
	[SerializeField]
	private GameObject Game;
	[SerializeField]
	private AudioSource Soundeffect;
	private int Heroid;
	public GameObject star;
	public bool ispresent;
	private float waittime;
	// Use this for initialization
	void Awake () {
		InnerUI = transform.Find("innerUI");
		ispresent = false;
	}
	// Update is called once per frame
	void Update () {

	}

	public void setinfo(HeroInfo heroinfo)
	{
		 heroeffect.gameObject.SetActive(false);
		light1.gameObject.SetActive(false);
		ThisHeroInfo = heroinfo;
		heroName.GetComponent<UILabel>().text = ThisHeroInfo.HeroName;
		// Format "0" rounds to a whole number, e.g. 1234.6 shows as 1235.
		capacity.GetComponent<UILabel>().text = ThisHeroInfo.CurrentPower.ToString("0");
		switch (ThisHeroInfo.HeroType)
		{
			case HeroType.Warrior:
				uiright.GetComponent<UISprite>().spriteName = "UI_c_15_1";
				break;
			case HeroType.Arch:
				uiright.GetComponent<UISprite>().spriteName = "UI_c_15_2";
				break;
			case HeroType.Mage:
				uiright.GetComponent<UISprite>().spriteName = "UI_c_15_3";
				break;
			case HeroType.Priest:
				uiright.GetComponent<UISprite>().spriteName = "UI_c_15_4";
				break;
			case HeroType.Princess:
				uiright.GetComponent<UISprite>().spriteName = "UI_c_15_1";
				break;
		}

		// Grades without a case, such as D, leave upleft showing its previous sprite.
		switch (ThisHeroInfo.HeroGrade)
		{
			case Grade.S:
				upleft.GetComponent<UISprite>().spriteName = "UI_c_14_4";
				break;
			case Grade.A:
				upleft.GetComponent<UISprite>().spriteName = "UI_c_14_3";
				break;
			case Grade.B:
				upleft.GetComponent<UISprite>().spriteName = "UI_c_14_2";
				break;
			case Grade.C:
				upleft.GetComponent<UISprite>().spriteName = "UI_c_14_1";
				break;
		}

	}

	//点击抽取属性
	public void gethero(int para)
	{
		// Every pooled model is hidden first so only the chosen one is visible.
		foreach (KeyValuePair<string,GameObject> item in MainMenuHeroShow.SharedInstance.FightUIHeroList)
		{
			item.Value.SetActive(false);
		}
		Heroid = para;
		// The key is Hero_ plus para; the dictionary indexer throws if no model has that key.
		GameObject go = MainMenuHeroShow.SharedInstance.FightUIHeroList["Hero_" + Heroid.ToString()];
		go.gameObject.SetActive(true);
		// Disabling HeroShow stops its Update callbacks while the model sits in this panel.
		go.GetComponent<HeroShow>().enabled = false;
		go.transform.parent = hero.transform;
		// GetComponentsInChildren includes the root, so the model and every child move to layer
		// 17.
		foreach (Transform item in go.transform.GetComponentsInChildren<Transform>())
		{
			item.gameObject.layer = 17;
		}


		go.transform.localPosition = new Vector3(-3f, -147, -328);
		go.transform.localRotation = Quaternion.Euler(-1.6f, 119.6f, -0.931f);
		go.transform.localScale = new Vector3(300, 300, 300);
	}

	void OnClick()
	{
	}
	public  void tweenscale(){
		// Resetting before changing from and to restarts the tween at 0.1 scale even if it ran
		// before.
		GetComponent<TweenScale>().ResetToBeginning();
		GetComponent<TweenScale>().from = new Vector3(0.1F, 0.1F, 0.1F);
		GetComponent<TweenScale>().to = new Vector3(1f,1F, 1F);
		GetComponent<TweenScale>().Play(true);
		// lightshine runs when the tween finishes, so the effects appear only after the panel
		// reaches full size.
		GetComponent<TweenScale>().AddOnFinished(lightshine);

	}
	void OnEnable(){
		rewardbutton.gameObject.SetActive(false);
		ispresent = true;
		heroeffect.gameObject.SetActive(false);
		light1.gameObject.SetActive(false);
		describe.gameObject.SetActive(false);
		share.gameObject.SetActive(false);
		Soundeffect.Play();
	}
	private void lightshine()
	{
		heroeffect.gameObject.SetActive(true);
		light1.gameObject.SetActive(true);
		describe.gameObject.SetActive(true);
		share.gameObject.SetActive(true);
	}
}
