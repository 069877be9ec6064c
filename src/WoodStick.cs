/*
 * A wooden stick obstacle that starts its attack once the princess is less than 15 units ahead and
 * breaks when shot. Update plays atk1 once, queues atk2 after it, and starts the roll sound when
 * atk1 ends. The stick is removed once the princess is more than 15 units past it, and OnSpawned
 * clears the start flag so a reused stick attacks again.
 */
using UnityEngine;
using PathologicalGames;
public class WoodStick : MonoBehaviour {

	/// <summary>
	/// Keeps the attack sequence to one start per spawn.
	/// </summary>
	bool startflag;
	
	[SerializeField] private Animation _ani;
	
	[SerializeField] private AudioSource WoodStickRollAudio;

	public BelongedScene belongedScene;
	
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
	}
	

	void OnSpawned(SpawnPool pool){
		ResetObstruct();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!isInitialized && GameStateManager.gameStarted){
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}


		if(isInitialized){
			if(this.transform.position.x - princess.transform.position.x < 15f && !startflag){
				_ani.Play("atk1");
				startflag = true;
				// PlayQueued starts atk2 after atk1 finishes instead of cutting it off.
				_ani.PlayQueued("atk2");
				
				// The delay matches atk1's length, so the sound starts with atk2.
				Invoke("PlayStickRollAudio",_ani["atk1"].length);
				
			}
		}
		
		
		if(isInitialized){
			if(princess.transform.position.x - this.transform.position.x > 15){
				Die ();
			}
		}
		
	}

	void OnTriggerEnter(Collider other){
		
		if(other.gameObject.layer == LayerMask.NameToLayer("bullet")){
			Broke();
		} 
	}
	
	void PlayStickRollAudio(){
		WoodStickRollAudio.Play();
	}
	
	
	void Broke(){
		_ani.Play("broke");
		// Die runs 0.1 seconds after the break clip ends.
		Invoke("Die",_ani["broke"].length + 0.1f);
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
		// Lets the attack start again after a respawn.
		startflag = false;
		isInitialized = false;
		_ani.Play("idle");
	}
}
