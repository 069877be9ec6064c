/*
 * An iron ball that rolls toward the princess, hurts her on entry with level 2 damage and breaks
 * when shot. After the game starts, Update plays the roll sound once when the ball is less than 15
 * units ahead, and moves and spins it each frame while it is less than 12 units ahead. It is
 * removed once the princess is more than 15 units past it, and OnSpawned clears the flags for
 * reuse.
 */
using UnityEngine;
using PathologicalGames;
public class Ironball : MonoBehaviour {
	
	/// <summary>
	/// World units per second along negative x; e.g. 5 with a 0.02 s frame moves 0.1 units.
	/// </summary>
	public float moveSpeed;
	float distanceToPrincess;
	/// <summary>
	/// Degrees per second about the local z axis.
	/// </summary>
	public float rollSpeed;
	
	[SerializeField] private Animation _ani;
	[SerializeField] private AudioSource rollaudio;
	public BelongedScene belongedScene;

	string poolName;

	GameObject princess;
	bool isInitialized = false;
	/// <summary>
	/// Keeps the roll sound to one play per spawn.
	/// </summary>
	bool rollaudiotrigger = false; 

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
	bool triggerflag = true;
	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == LayerMask.NameToLayer("Princess")){
			// Damage is fixed at level 2 here.
			other.gameObject.SendMessage("HurtWithPercentage",ObstructsInfo.damageLevel2);
		}
		
		if(other.gameObject.layer == LayerMask.NameToLayer("bullet")){
			Broke();
		} 
	}
	
	void Broke(){
		_ani.Play("broke");
		Invoke("Die",_ani["broke"].length + 0.1f);
	}

	void Update () {
		
		if(!isInitialized && GameStateManager.gameStarted){
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}



		if(isInitialized){

		if(this.transform.position.x - princess.transform.position.x < 15f && !rollaudiotrigger){

			rollaudio.Play();
			rollaudiotrigger = true;
		}
	    }


		if(isInitialized){
			// Since this is ball x minus princess x, it stays true after she passes, so the ball
			// keeps rolling until removed.
			if(this.transform.position.x - princess.transform.position.x < 12f){
				
				// Translate acts in world space and Rotate in local space, so the spin about z does
				// not turn the move direction.
				this.transform.Translate (-moveSpeed*Time.deltaTime, 0, 0, Space.World);
				this.transform.Rotate(0, 0, rollSpeed * Time.deltaTime);
				
			}
		}
		
		if(isInitialized){
			if(princess.transform.position.x - this.transform.position.x > 15){
				Die ();
			}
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
	
	
	void OnSpawned(SpawnPool pool){
		ResetObstruct();
		
	}
	void ResetObstruct(){
		triggerflag = true;
		
		
		isInitialized = false;
		// Clearing this lets the roll sound play again after a respawn.
		rollaudiotrigger = false;
		_ani.Play("idle");
	}
	
}
