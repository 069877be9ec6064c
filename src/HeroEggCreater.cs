/*
 * Spawns a hero egg when the princess comes near this object, at most once per enable. Update
 * waits for the game to start, caches the princess transform, and calls AddEgg on the first frame
 * the x gap drops under 8. AddEgg either spawns an egg and clears coins lying on the egg point,
 * or, when no egg is allowed, lowers the shared egg cooldown.
 */
using UnityEngine;
using PathologicalGames;

public class HeroEggCreater : MonoBehaviour {
	
	[SerializeField]
	GameObject eggPo;
		
	SpawnPool eggsPool;
	
	bool iniEgg;
	
	// Use this for initialization
	void Start () {
		for(int i=0;i<transform.childCount;i++){
			Destroy(transform.GetChild(i).gameObject);
		}
	}
	
	
	void OnEnable () {
		iniEgg = false;
	}
	
    Transform princessT;
	bool isInitialized;
	void Update(){

        if (!isInitialized && GameStateManager.gameStarted)
        {
			isInitialized = true;
            princessT = GameRefrenceManager.SharedInstance.GetRefrence("Princess");
        }

		if(isInitialized){
			if(!iniEgg){
				// Also true once the princess has passed this object, because the difference then
				// goes negative.
				if((transform.position.x - princessT.position.x) < 8){
					iniEgg = true;
					AddEgg();
				}
			}
		}
	}
	
	void AddEgg(){
		
		if(GameHeroManager.SharedInstance.curHeroCount<5 && GameStateManager.heroEggCD<1){
			int eggHeroID = GameHeroManager.SharedInstance.GetNextEggID();
			if(eggHeroID == 0){
				return;
			}
			GameObject egg = (GameObject)Instantiate(GameCommonObjectManager.SharedInstance.GetObject("HeroEgg"), eggPo.transform.position, Quaternion.identity);
			egg.SendMessage("SetHero",eggHeroID);
			
			GameObject[] golds = GameObject.FindGameObjectsWithTag("coin");
			int num = 0;
			foreach(GameObject g in golds){
				if(Vector3.Distance(g.transform.position,eggPo.transform.position)<0.5f){
					num ++;
                    if (GameStateManager.curGameMode == GameMode.EndlessMode)
                    {
                        PathologicalGames.PoolManager.Pools["common.gamescene"].Despawn(g.transform);
                    }
                    else
                    {
					Destroy(g);
					}
					// Stops after the second coin within 0.5 units of the egg point has been
					// removed.
					if(num>1){
						return;
					}
				}
			}
		}else{
			// For example, with 5 heroes the cooldown drops by 1, and with 3 heroes (while the
			// cooldown is at least 1) it drops by 3.
			int end = 6 - GameHeroManager.SharedInstance.curHeroCount;

			GameStateManager.heroEggCD -= end;
		}
	}
}
