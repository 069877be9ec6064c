/*
 * A hanging lamp that falls when the princess comes within 6 units and breaks when shot. Update
 * starts the sequence once: atk1 plays, atk2 follows 1.4 seconds later, and when atk2 ends the hit
 * sound plays and the hurt collider is switched off. The lamp is removed once the princess is more
 * than 12 units past it, and OnSpawned re-enables the collider and clears the flags.
 */
using UnityEngine;
using PathologicalGames;
public class FallLamp : MonoBehaviour {
	[SerializeField] private Animation _ani;

	[SerializeField]
	private AudioSource HitAudio;

	[SerializeField] GameObject hurtColider;
	public BelongedScene belongedScene;

	/// <summary>
	/// Set when the fall starts or the lamp breaks; either stops Update from starting the fall
	/// again.
	/// </summary>
	bool isLampFall = false;
	
	string poolName;
	
	GameObject princess;
	bool isInitialized = false;
	// Use this for initialization
	void Start () {


			_ani["atk2"].speed = 1f;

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
	
	// Update is called once per frame
	void Update () {
		
		if(!isInitialized && GameStateManager.gameStarted){
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}
		
		if(isInitialized){
		// Measured as lamp x minus princess x, so it holds once the lamp is less than 6 units
		// ahead, and also after she passes it.
		if(this.transform.position.x - princess.transform.position.x < 6f && !isLampFall){
				_ani.Play("atk1");
				isLampFall = true;

				Invoke("lampfall",1.4f);
				// Example: an atk2 clip of 0.8 s plays the sound at 2.2 s, the end of the fall.
				Invoke("PlayHitAudio",1.4f + _ani["atk2"].length);

				Invoke("SetColiderFalse", 1.4f + _ani["atk2"].length);
			 }
		}
		
		
		if(isInitialized){
			if(princess.transform.position.x - this.transform.position.x > 12){
				Die ();
			}
		}
		
	}
	
	void OnTriggerEnter(Collider other){
		
		if(other.gameObject.layer == LayerMask.NameToLayer("bullet")){
			Broke();
		} 
	}

	void PlayHitAudio () {
		HitAudio.Play();
		
	}

	void lampfall(){
		_ani.Play("atk2");
	}



	void Broke(){
		// Only stops a new fall from starting; timers already set by Update are not cancelled
		// here.
		isLampFall = true;
		_ani.Play("broke");
		// Die waits for exactly the break clip length.
		Invoke("Die",_ani["broke"].length);
	}

	void SetColiderFalse(){
		hurtColider.GetComponent<Collider>().enabled = false;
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
		
		isLampFall = false;
		
		
		isInitialized = false;
		_ani.Play("atk1");
		// The collider is turned back on because a previous fall left it disabled.
		hurtColider.GetComponent<Collider>().enabled = true;
	}
}
