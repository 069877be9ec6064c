/*
 * A saw that moves toward the princess and spins, hurts her with level 2 damage and plays a sound
 * on entry, and breaks when shot. After the game starts, Update moves it each frame once it is
 * less than 14 units ahead and plays its attack clip until it breaks. It is removed once the
 * princess is more than 12 units past it, and OnSpawned clears the broken flag.
 */
using UnityEngine;
using PathologicalGames;
public class Saw : MonoBehaviour {
	[SerializeField]
	private Animation _ani;
	
	[SerializeField]
	private AudioSource shake;
	
	public BelongedScene belongedScene;
	float length;
	
	public float movespeed;
	
	/// <summary>
	/// Once true, Update stops playing the attack clip so the break clip is not replaced.
	/// </summary>
	bool isBroke;
	
	string poolName;
	
	GameObject princess;
	bool isInitialized = false;
	
	
	// Use this for initialization
	void Start () {
		// The attack clip runs at three times its normal speed.
		_ani["atk"].speed = 3;
		this.shake.volume = 1.2f;
		isBroke = false;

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
			// This stays true after the princess passes, so the saw keeps moving, broken or not,
			// until removed.
			if(this.transform.position.x - princess.transform.position.x < 14f){
				
				// Translate here uses the saw's local axes, so its rotation sets the move
				// direction.
				this.transform.Translate (-movespeed*Time.deltaTime, 0, 0);
				
				if(!isBroke){
					_ani.Play("atk");
				}
				
			}
		}
		
		if(isInitialized){
			if(princess.transform.position.x - this.transform.position.x > 12){
				Die ();
			}
		}

		
	}
	bool triggerflag = true;
	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == LayerMask.NameToLayer("Princess")){
			other.gameObject.SendMessage("HurtWithPercentage",ObstructsInfo.damageLevel2);
			// The sound plays on each entry by the princess.
			this.shake.Play();
		}
		
		if(other.gameObject.layer == LayerMask.NameToLayer("bullet")){
			Broke();
		} 
	}
	
	
	void Broke(){
		isBroke = true;
		_ani.Play("broke");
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
		triggerflag = true;
		isInitialized = false;
		_ani.Play("idle");
		// Cleared so the attack clip plays again after a respawn.
		isBroke = false;
		
	}
}
