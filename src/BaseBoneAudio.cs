/*
 * A breakable bone obstacle that hurts the princess and plays a hit sound each time she enters its
 * trigger, and breaks when a bullet hits it. Start sets the pool name and damage. Update fetches
 * the princess after the game starts and removes the bone once she is more than 15 units past it.
 * Die destroys or despawns the object depending on the game mode.
 */
using UnityEngine;
using PathologicalGames;

public class BaseBoneAudio : MonoBehaviour {
	public int damagelevel;
	/// <summary>
	/// Stays 0 unless damagelevel is 1, 2 or 3.
	/// </summary>
	float obstructdamage;
	
	[SerializeField] private Animation _ani;
	
	public BelongedScene belongedScene;
	
	public AudioSource BoneHitAudio;
	
	string poolName;
	
	GameObject princess;
	bool isInitialized = false;
	// Use this for initialization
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

		switch (damagelevel) {
		case 1 :
			obstructdamage = ObstructsInfo.damageLevel1;
			break;
		case 2 :
			obstructdamage = ObstructsInfo.damageLevel2;
			break;
		case 3 :
			obstructdamage = ObstructsInfo.damageLevel3;
			break;
		}
	}
	
	void OnSpawned(SpawnPool pool){
		ResetObstruct();
		
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == LayerMask.NameToLayer("Princess")){
			// There is no stay handler here, so damage comes only on entering, once per contact.
			other.gameObject.SendMessage("HurtWithPercentage",obstructdamage);
			PlayHitAudio();
		}
		
		if(other.gameObject.layer == LayerMask.NameToLayer("bullet")){
			Broke();
		} 
	}
	
	
	void Broke(){
		_ani.Play("broke");
		// The 0.1 second margin lets the break clip finish before removal.
		Invoke("Die",_ani["broke"].length + 0.1f);
	}
	
	void Update () {
		
		if(!isInitialized && GameStateManager.gameStarted){
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}
		
		if(isInitialized){
			// Example: princess x 30 minus bone x 14 gives 16, past the 15 limit.
			if(princess.transform.position.x - this.transform.position.x > 15){
				Die ();
			}
		}
		
	}
	
	
	void PlayHitAudio () {
		BoneHitAudio.Play();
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
		// Clearing isInitialized makes Update fetch the princess again after a respawn.
		isInitialized = false;
		_ani.Play("idle");
	}
}
