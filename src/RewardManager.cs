/*
 * Shows the rewards from a treasure-chest opening: it plays a Spine open animation chosen by chest
 * kind, then builds reward cards from the reward list that TreasureBoxManager holds, and also sets
 * the price label for another try. PlayChestTween starts the animation and hooks PresentReward to
 * its completion. PresentReward clears old cards through GetReward, which then routes one reward
 * to ShowOneHero and several to ShowTenChest. Hero rewards first take over the screen in a hero
 * frame, and only afterwards become a normal card. The flags isPresent, istagged and isgoing link
 * those coroutines with the mask, quit and retry clicks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardManager : MonoBehaviour {
	/// <summary>
	/// Cached by SharedInstance the first time it is read, using the scene object named
	/// "rewardmanager".
	/// </summary>
	private static RewardManager instance ;
	/// <summary>
	/// Cards created for the current opening; GetReward destroys them and empties the list before
	/// the next opening, so ShowTenChest's index i lines up with the i-th reward.
	/// </summary>
	private List<GameObject> TheRewardList = new List<GameObject>();
	public static RewardManager SharedInstance {
		get {
			if(instance == null){		
				instance = GameObject.Find ("rewardmanager").GetComponent<RewardManager>();
			}

			return instance;
		}
	}

	[SerializeField]
	private GameObject RewardResult;
	[SerializeField]
	private GameObject Reward;
	[SerializeField]
	private GameObject silvereffect;
	[SerializeField]
	private GameObject silveranimation;
	[SerializeField]
	private GameObject QuitButton;
	[SerializeField]
	private GameObject rewardbutton;
	[SerializeField]
	private GameObject TryAgainButton;
	[SerializeField]
	private GameObject PriceTag;
	[SerializeField]
	private GameObject goldchestonce;
	[SerializeField]
	private GameObject heroframe;
	[SerializeField]
	private GameObject Mask;
	[SerializeField]
	private GameObject light1;
	[SerializeField]
	private UISprite costtype;
	[SerializeField]
	private UILabel costnum;

	public GameObject equipbg;
	public GameObject soulstonebg;
	public GameObject herobg;
	public GameObject artifactbg;
	private EquipmentInfo ThisEquipmentInfo;
	private SoulStoneInfo ThisSoulStoneInfo;
	private string ThisReawrdType;
	/// <summary>
	/// True while a hero is shown in the hero frame; a mask click clears it, which cuts short the
	/// up-to-three-second wait in the coroutines.
	/// </summary>
	private bool isPresent = false;
	/// <summary>
	/// Set by PresentHero to mark that the hero on screen still needs its card made by ProduceHero
	/// after the wait.
	/// </summary>
	private bool istagged = false;
	private int RewardFlag  = 0;
	private float PresentTime = 0;
	/// <summary>
	/// True while ShowTenChest is revealing rewards; quit and retry clicks do nothing while it is
	/// set.
	/// </summary>
	private bool isgoing = false;

	void Start () {	
		// Hooks the NGUI click events once; Retry gets the clicked button object.
		UIEventListener.Get(this.QuitButton).onClick += quit;
		UIEventListener.Get(this.TryAgainButton).onClick += Retry;
		UIEventListener.Get(this.Mask).onClick += MaskClick;
	}

	void OnEnable(){
		// Rescales the reward container each time the panel is enabled.
		UIScale ();
	}

	void quit(GameObject game ){
		if(!isgoing){			
			RewardResult.gameObject.SetActive(false);
			silvereffect.gameObject.SetActive(false);
			light1.gameObject.SetActive(false);
		}else{
		}
	}

	/// <summary>
	/// Hides the result and effect, resets the reveal counter, then passes the clicked button to
	/// TreasureBoxManager to start another opening.
	/// </summary>
	void Retry(GameObject TryAgainButton){
		if(!isgoing){
			RewardResult.gameObject.SetActive(false);
			silvereffect.gameObject.SetActive(false);
			RewardFlag = 0;
			TreasureBoxManager.SharedInstance.GetChestType(TryAgainButton);
			light1.gameObject.SetActive(false);
		}else{
		}
	}


	void Update () {

	}

	/// <summary>
	/// Lets the player skip the rest of a hero presentation.
	/// </summary>
	void MaskClick(GameObject game){
		isPresent = false;
	}

	/// <summary>
	/// Each chest kind plays its own open clip once (loop false), and PresentReward is added to
	/// Complete so the cards appear only after the clip ends. An unknown string plays nothing.
	/// </summary>
	public void PlayChestTween(string thisreward){
		if(thisreward == "SilverOnce"){
			ThisReawrdType = thisreward;
			silvereffect.gameObject.SetActive (true);
			silveranimation.GetComponent<SkeletonAnimation>().Reset();
			silveranimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "open_1_1", false);
			silveranimation.GetComponent<SkeletonAnimation> ().state.Complete += PresentReward;
		}
		if(thisreward == "SilverTence"){
			ThisReawrdType = thisreward;
			silvereffect.gameObject.SetActive (true);
			silveranimation.GetComponent<SkeletonAnimation>().Reset();
			silveranimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "open_1_2", false);
			silveranimation.GetComponent<SkeletonAnimation> ().state.Complete += PresentReward;
		}
		if(thisreward == "GoldOnce"){
			ThisReawrdType = thisreward;
			silvereffect.gameObject.SetActive (true);
			silveranimation.GetComponent<SkeletonAnimation>().Reset();
			silveranimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "open_2_1", false);
			silveranimation.GetComponent<SkeletonAnimation> ().state.Complete += PresentReward;
		}else if(thisreward == "GoldTence"){
			ThisReawrdType = thisreward;
			silvereffect.gameObject.SetActive (true);
			silveranimation.GetComponent<SkeletonAnimation>().Reset();
			silveranimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "open_2_2", false);
			silveranimation.GetComponent<SkeletonAnimation> ().state.Complete += PresentReward;
		}
	}

	/// <summary>
	/// Removes itself from Complete after the first run, so the handler added by PlayChestTween
	/// fires once per opening and cannot stack up across openings.
	/// </summary>
	void PresentReward(Spine.AnimationState state, int trackIndex, int x){
		light1.gameObject.SetActive (true);
		if (ThisReawrdType == "SilverOnce" || ThisReawrdType == "SilverTence") {
			RewardResult.gameObject.SetActive (true);
			GetReward();
			Showcost();
			silveranimation.GetComponent<SkeletonAnimation> ().state.Complete -= PresentReward;
		} else if (ThisReawrdType == "GoldOnce" || ThisReawrdType == "GoldTence") {
			
			RewardResult.gameObject.SetActive (true);
			GetReward();
			Showcost();
			silveranimation.GetComponent<SkeletonAnimation> ().state.Complete -= PresentReward;

		}
	}

	/// <summary>
	/// Branches on the reward count: zero hides the result and effect, one shows a single reward,
	/// and more than one starts the timed ten-draw reveal.
	/// </summary>
	void GetReward(){
		for(int i = 0;i < TheRewardList.Count;i ++){
			Destroy(TheRewardList[i]);
		}
		TheRewardList.Clear ();
		RewardFlag = 0;
		if(TreasureBoxManager.SharedInstance.TheChestRewardList.Count == 0){
			Debuger.Log("reward is empty");
			RewardResult.gameObject.SetActive(false);
			silvereffect.gameObject.SetActive(false);
		}else if(TreasureBoxManager.SharedInstance.TheChestRewardList.Count == 1){
			SetReward(TreasureBoxManager.SharedInstance.TheChestRewardList[0]);
			StartCoroutine(ShowOneHero());
		}else if(TreasureBoxManager.SharedInstance.TheChestRewardList.Count > 1){
			StartCoroutine(ShowTenChest());
		}else{			
			RewardResult.gameObject.SetActive(false);
			silvereffect.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Hero rewards only start a presentation here; their card is made later by ProduceHero, once
	/// the coroutine's wait is over.
	/// </summary>
	void SetReward(ChestReward thechestreward){
		switch(thechestreward.ThisChestRewardType){
		case ChestRewardType.Equipment:
			ProduceEquipment(thechestreward);
			break;
		case ChestRewardType.SoulStone:
			ProduceSoulStone(thechestreward);
			break;
		case ChestRewardType.Hero:
			PresentHero(thechestreward);
			break;	
		case ChestRewardType.Artifact:
			ProduceArtifact(thechestreward);
			break;	
		}
	}

	/// <summary>
	/// Hides the buttons and price tag until every reward has been revealed, half a second apart.
	/// </summary>
	IEnumerator ShowTenChest(){
		isgoing = true;
		TryAgainButton.gameObject.SetActive (false);
		QuitButton.gameObject.SetActive (false);		
		PriceTag.gameObject.SetActive (false);
		for(int i = 0;i < TreasureBoxManager.SharedInstance.TheChestRewardList.Count;i ++){
			float ftime = 0f;

			SetReward(TreasureBoxManager.SharedInstance.TheChestRewardList[i]);
			// Waits about one frame per pass while a hero is shown, for at most about three
			// seconds or until the mask is clicked.
			while (isPresent && ftime <= 3f) {
				ftime += Time.deltaTime;
				yield return new WaitForSeconds (Time.deltaTime);			
			}
			if (istagged) {
				istagged = false;
				isPresent = false;
				heroframe.gameObject.SetActive (false);
				Reward.gameObject.SetActive (true);
				rewardbutton.gameObject.SetActive (true);
				TryAgainButton.gameObject.SetActive (false);
				QuitButton.gameObject.SetActive (false);			
				PriceTag.gameObject.SetActive (false); 
				ProduceHero (TreasureBoxManager.SharedInstance.TheChestRewardList [i]);
			}
			// Lays cards out in rows of five, 351 apart, starting at x -702 and y 150.6, each row
			// 301.2 lower; for example i = 7 gives x = -702 + 2*351 = 0 and y = 150.6 - 301.2*1 =
			// -150.6.
			TheRewardList[i].transform.localPosition = new Vector3(-702 + i % 5 * 351, 150.6f-(301.2f*(i/5)), 0);
			RewardFlag ++;
			yield return new WaitForSeconds (0.5f);	

		}
		isgoing = false;
		TryAgainButton.gameObject.SetActive (true);
		QuitButton.gameObject.SetActive (true);		
		PriceTag.gameObject.SetActive (true);


	}

	/// <summary>
	/// Single-reward version of the hero wait; non-hero rewards leave istagged false, so only the
	/// wait loop runs and it exits at once.
	/// </summary>
	IEnumerator ShowOneHero(){
		float ftime = 0f;
		while (isPresent && ftime < 3f) {
			ftime += Time.deltaTime;
			yield return new WaitForSeconds (Time.deltaTime);			
		}
		if (istagged) {
			istagged = false;
			isPresent = false;
			heroframe.gameObject.SetActive (false);
			Reward.gameObject.SetActive (true);
			rewardbutton.gameObject.SetActive (true);
			// Moves the tutorial forward when its step at index 1 is tagged "Chest".
			if(TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Chest"){
				TutorialManager.SharedInstance.ShowNextStep();
			}
			ProduceHero (TreasureBoxManager.SharedInstance.TheChestRewardList [0]);
		}
	}


	/// <summary>
	/// Cards are made from a prefab and then parented under Reward. Setting transform.parent keeps
	/// world placement, so local scale and position are reset afterward to put the card at the
	/// container's origin.
	/// </summary>
	void ProduceEquipment(ChestReward thechestreward){
		EquipmentInfo itemguy = EquipmentManager.SharedInstance.AllEquipmentInfo [thechestreward.RewardID];
		GameObject tempGameObject = Instantiate(this.equipbg) as GameObject;
		tempGameObject.GetComponent<getequipment>().getequip(itemguy);
		tempGameObject.transform.parent = Reward.transform;
		tempGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		tempGameObject.transform.localPosition = new Vector3(0,0,0);
		tempGameObject.GetComponent<getequipment>().Playsound();
		TheRewardList.Add(tempGameObject);

	}
	void ProduceSoulStone(ChestReward thechestreward){
		SoulStoneInfo itemguy = SoulStoneManager.SharedInstance.AllSoulStoneList [thechestreward.RewardID];
		GameObject tempGameObject = Instantiate(this.soulstonebg) as GameObject;
		tempGameObject.GetComponent<GetSoulstone>().getsoulstone(itemguy, 1);
		tempGameObject.transform.parent = Reward.transform;
		tempGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		tempGameObject.transform.localPosition = new Vector3(0,0,0);
		tempGameObject.GetComponent<GetSoulstone>().Playsound();
		TheRewardList.Add(tempGameObject);
	}

	/// <summary>
	/// Shows the hero in the hero frame in place of the reward container, and sets both flags that
	/// ShowOneHero and ShowTenChest wait on.
	/// </summary>
	void PresentHero(ChestReward thechestreward){
		isPresent = true;
		istagged = true;
		heroframe.gameObject.SetActive (true);
		Reward.gameObject.SetActive (false);
		heroframe.GetComponent<UIcontrol1> ().setinfo (HeroManager.SharedInstance.AllHeroInfo [thechestreward.RewardID]);
		heroframe.GetComponent<UIcontrol1> ().gethero (thechestreward.RewardID);
		heroframe.GetComponent<UIcontrol1>().tweenscale();
	}

	/// <summary>
	/// A RewardNum of 1 gives a hero card. A larger RewardNum gives a soul stone card looked up by
	/// the same RewardID, with RewardNum as its count.
	/// </summary>
	void ProduceHero(ChestReward thechestreward){
		if(thechestreward.RewardNum == 1){
			HeroInfo itemguy = HeroManager.SharedInstance.AllHeroInfo[thechestreward.RewardID];
			GameObject tempGameObject = Instantiate(this.herobg) as GameObject;
			tempGameObject.GetComponent<GetHero>().Gethero(itemguy);
			tempGameObject.transform.parent = Reward.transform;
			tempGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			tempGameObject.transform.localPosition = new Vector3(0,0,0);
			tempGameObject.GetComponent<GetHero>().Playsound();
			TheRewardList.Add(tempGameObject);

		}
		if(thechestreward.RewardNum > 1){
			SoulStoneInfo itemguy = SoulStoneManager.SharedInstance.AllSoulStoneList [thechestreward.RewardID];
			GameObject tempGameObject = Instantiate(this.soulstonebg) as GameObject;
			tempGameObject.GetComponent<GetSoulstone>().getsoulstone(itemguy, (int)thechestreward.RewardNum);
			tempGameObject.GetComponent<GetSoulstone>().Playsound();
			tempGameObject.transform.parent = Reward.transform;
			tempGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			tempGameObject.transform.localPosition = new Vector3(0,0,0);
			TheRewardList.Add(tempGameObject);
		}
	}
	void ProduceArtifact(ChestReward thechestreward){
		// Artifact IDs are taken as one-based here; RewardID 1 reads list index 0.
		ArtifactInfo itemguy = ArtifactManager.SharedInstance.ArtifactList[thechestreward.RewardID - 1];
		GameObject tempGameObject = Instantiate(this.artifactbg) as GameObject;
		tempGameObject.GetComponent<GetArtifact>().getartifact(itemguy);
		tempGameObject.transform.parent = Reward.transform;
		tempGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		tempGameObject.transform.localPosition = new Vector3(0,0,0);
		tempGameObject.GetComponent<GetArtifact>().Playsound();
		TheRewardList.Add(tempGameObject);
	}

	/// <summary>
	/// Silver chests and gold chests use different currency sprites, and each chest kind shows its
	/// own price from TreasureBoxManager.
	/// </summary>
	void Showcost(){
		switch(ThisReawrdType){
		case "SilverOnce":
			costtype.spriteName = "UI_b_7_2";
			costnum.text = TreasureBoxManager.SharedInstance.SilverOncePrice.ToString();
			break;
		case "SilverTence":
			costtype.spriteName = "UI_b_7_2";
			costnum.text = TreasureBoxManager.SharedInstance.SilverTenPrice.ToString();
			break;
		case "GoldOnce":
			costtype.spriteName = "UI_b_7_1";
			costnum.text = TreasureBoxManager.SharedInstance.GoldOncePrice.ToString();
			break;
		case "GoldTence":
			costtype.spriteName = "UI_b_7_1";
			costnum.text = TreasureBoxManager.SharedInstance.GoldTenPrice.ToString();
			break;
		}
	}

	void UIScale(){
		// The same factor goes on all three axes, so the cards scale evenly.
		float adjustValue = UIHelper.GetAdjustValue (1, 0.8f);

		this.Reward.transform.localScale = new Vector3(adjustValue, adjustValue, adjustValue);
	}
}
