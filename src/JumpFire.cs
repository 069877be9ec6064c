/*
 * A fire obstacle that hurts the princess with level 1 damage on entry and again while she stays
 * in it, and breaks when shot. A flag and timer shared by the trigger handlers and Update limit
 * staying damage to once per 1.5 seconds. Breaking plays the break clip, hides the child effect,
 * and removes the fire after the clip. Removal happens when the princess is more than 15 units
 * past it, and OnSpawned restores the effect and cooldown.
 */
using UnityEngine;
using PathologicalGames;
public class JumpFire : MonoBehaviour {

	[SerializeField] private Animation _ani;
	/// <summary>
	/// Child effect object found in Awake; Broke hides it and ResetObstruct shows it again.
	/// </summary>
	GameObject pa;

	public BelongedScene belongedScene;
	
	bool multitriggerFlag = true;
	float multitriggerInterval;
	
	string poolName;
	
	GameObject princess;
	bool isInitialized = false;
	// Use this for initialization
	void Awake(){
		// Both the Fire child and its named child must exist, or this chained lookup fails.
		pa = this.transform.FindChild("Fire").FindChild("S_2_17_pa").gameObject;
	}

	void Start () {

			switch (belongedScene) {
			case BelongedScene.Common :
				poolName = "common.gamescene";
				break;
			case BelongedScene.Castle : 
				poolName = "castle.gamescene";
				break;
			case BelongedScene.Forest:
				poolName = "forest.gamescene";
				break;
			case BelongedScene.SeaSide:
				poolName = "seaside.gamescene";
				break;
			case BelongedScene.Desert:
				poolName = "desert.gamescene";
				break;
			
			
		}
	}

	bool triggerflag = true;
	void OnTriggerEnter(Collider other){
		
		if(other.gameObject.layer == LayerMask.NameToLayer("Princess")){
			// Entering hurts regardless of the cooldown and restarts it.
			other.gameObject.SendMessage("HurtWithPercentage",ObstructsInfo.damageLevel1);
			multitriggerFlag = false;
			multitriggerInterval = 0;
		}
		
		if(other.gameObject.layer == LayerMask.NameToLayer("bullet")){
			Broke();
		} 
	}

	void OnTriggerStay(Collider other){
		
		// Staying hurts again only after Update has turned the flag back on.
		if(other.gameObject.layer == LayerMask.NameToLayer("Princess") && multitriggerFlag){
			other.gameObject.SendMessage("HurtWithPercentage",ObstructsInfo.damageLevel1);
			multitriggerFlag = false;
			multitriggerInterval = 0;
		}
		
	}

	void OnSpawned(SpawnPool pool){
		ResetObstruct();
		
	}




	
	void Broke(){
		_ani.Play("broke");
		// The effect is hidden at once, before the break clip finishes.
		pa.SetActive(false);
		Invoke("Die",_ani["broke"].length + 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!isInitialized && GameStateManager.gameStarted){
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}


		if(isInitialized){
			if(princess.transform.position.x - this.transform.position.x > 15){
				Die ();
			}
		}
		
		if(!multitriggerFlag){
			multitriggerInterval += Time.deltaTime;	
		}
		
		// At a steady 0.02 s per frame, the cooldown ends after 76 frames.
		if(multitriggerInterval > 1.5f){
			multitriggerFlag = true;
			multitriggerInterval =0 ;
		}
		
	}
	
	void Die(){
		CancelInvoke("Die");
		if(GameStateManager.SharedInstance.gameMode == GameMode.LevelMode){
			Destroy(this.gameObject);
		}else{
			PoolManager.Pools[poolName].Despawn(this.transform);
		}
		

		
	}
	void ResetObstruct(){
		triggerflag = true;
		isInitialized = false;
		_ani.Play("idle");
		// Restores the effect that Broke hid on the previous life.
		pa.SetActive(true);
		multitriggerInterval = 0;
		multitriggerFlag = true;
	}
}
