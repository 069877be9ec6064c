/*
 * An egg that releases an extra hero when a layer 21 object touches it. SetHero sets the hero ID
 * and, outside test mode, whether the unlocked-artifact variant is used. In test mode the hero
 * comes from the "heros.common" pool, otherwise from HeroResourceManager. Its FollowHero is then
 * enabled and Born(false) is called. The egg also destroys itself when that hero is already in the
 * active list, or when it is more than 8 units behind the princess.
 */
using UnityEngine;

public class HeroEgg : MonoBehaviour {
	
	public int heroID; 
	
	private bool isBorn = false;
	private string heroName;
	private GameObject mainHero;
	private float style = 300f;
	
	void Start () {
	}
	
	private void OnSpawned(PathologicalGames.SpawnPool pool){
		// Re-arms the egg when it is reused from a pool.
		isBorn = false;
	}
	
	GameObject menuCtrl;
	void Awake(){
		menuCtrl = GameObject.Find("GameMenuManager");
		// heroName is set only when heroID is non-zero during Awake; SetHero does not update it.
		if(heroID != 0)
			heroName = "Hero_" + heroID;
	}
	
	bool isInitialized;
	bool getHeroID = false;
	bool isSuper = false;
	// Update is called once per frame
	void Update () {
		if (!isInitialized && GameStateManager.gameStarted){
			isInitialized = true;
			mainHero = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}
		
		// Applies only after SetHero. An egg for a hero already in the party disappears instead of
		// giving a duplicate.
		if(getHeroID && GameHeroManager.SharedInstance.curHeroIDList.Contains(heroID))
			Destroy(gameObject);
		
		if(isInitialized){
			// For example, an egg at x=2 with the princess at x=11 gives -9, which is below -8, so
			// the egg is destroyed.
			if(transform.position.x - mainHero.transform.position.x < -8f)
				Destroy(this.gameObject);
		}
	}
	
	void SetHero(int id){
		heroID = id;
		getHeroID = true;
		if(!GameStateManager.isTest)
		{
			HeroInfo heroInfo = HeroManager.SharedInstance.GetHeroInfoByID(id);
			// isSuper needs an artifact that exists and is unlocked; a null artifact counts as not
			// super.
			if(heroInfo.Artifact == null || !heroInfo.Artifact.IsUnlocked)
				isSuper = false;
			else
				isSuper = true;
		}else{
			isSuper = false;	
		}
		
	}
	
	void OnTriggerEnter(Collider other) {
	
		// isBorn keeps overlapping trigger contacts from releasing a second hero.
		if(other.gameObject.layer==21&&!isBorn)
		{
			isBorn = true;
			GameStateManager.SharedInstance.BornSlow();
        	GameSoundManager.SharedInstance.GetSound ("eatdaojus").Play();
			if(GameStateManager.isTest)
			{
				GameObject gameObject = (PathologicalGames.PoolManager.Pools["heros.common"].Spawn("Hero_" + heroID, transform.position, Quaternion.identity)).gameObject;
				gameObject.GetComponent<FollowHero>().enabled = true;
            	gameObject.GetComponent<FollowHero>().Born(false);
			}else{
				GameObject gameObject = (GameObject)Instantiate(HeroResourceManager.SharedInstance.GetHeroObject(heroID, isSuper), transform.position, Quaternion.identity) ;
				gameObject.GetComponent<FollowHero>().enabled = true;
            	gameObject.GetComponent<FollowHero>().Born(false);
			}
			if(GameStateManager.curGameMode == GameMode.EndlessMode)
				Destroy(this.gameObject);
			else
				Destroy(this.gameObject);
		}
	}
}
