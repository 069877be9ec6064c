/*
 * A pumpkin obstacle that readies when the princess is within 14 units and falls when she is
 * within 1.3 units, and that breaks when shot. Update plays atk1 while she approaches, then once
 * starts atk2, shows the effect, and times the fall sound and the hurt collider shutoff around the
 * end of atk2. It is removed once she is more than 15 units past it, and OnSpawned hides the
 * effect and re-enables the collider.
 */
using UnityEngine;
using PathologicalGames;
public class FallPumpkin : MonoBehaviour {
	public BelongedScene belongedScene;
	/// <summary>
	/// Set once the fall starts or the pumpkin breaks; it stops both the atk1 and fall checks in
	/// Update.
	/// </summary>
	bool towerfalledflag = false;
	
	[SerializeField] private Animation _ani;
	
	[SerializeField]
	private GameObject fx;
	
	[SerializeField]
	private AudioSource PumpkinfallAudio;

	[SerializeField]
	private GameObject hurtColider;
	

	string poolName;
	
	GameObject princess;
	bool isInitialized = false;
	// Use this for initialization
	void Start () {

			PumpkinfallAudio.volume = 1.8f;
			PumpkinfallAudio.pitch = 1.4f;
			// The effect starts hidden and is shown only by Playfx during the fall.
			fx.SetActive(false);
		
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
	
	void Update () {

		if(!isInitialized && GameStateManager.gameStarted){
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}
		
		if(isInitialized){
			// Plays atk1 every frame while the pumpkin is less than 14 units ahead and has not
			// fallen.
			if(this.transform.position.x - princess.transform.position.x < 14f && !towerfalledflag){
				_ani.Play("atk1");
			}
		}
		
		if(isInitialized){
			if(this.transform.position.x - princess.transform.position.x < 1.3f && !towerfalledflag){
				towerfalledflag = true;

				towerfall();
				// With a 1.0 s atk2 clip, the sound plays at 0.95 s and the collider turns off at
				// 1.05 s.
				Invoke("PlayPumpkinFallAudio",_ani["atk2"].length - 0.05f);
				Playfx();

				Invoke("SetColiderFalse", _ani["atk2"].length + 0.05f);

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
	
	
	void towerfall(){
		
		_ani.Play("atk2");
	}
	
	void PlayPumpkinFallAudio(){

		PumpkinfallAudio.Play();
	}
	
	
	void Broke(){
		// Setting the flag keeps Update from starting the fall after a break.
		towerfalledflag = true;
		_ani.Play("broke");
		// Uses a fixed 0.7 second delay rather than the clip length.
		Invoke("Die",0.7f);
		fx.SetActive(false);
	}

	void SetColiderFalse(){
		hurtColider.GetComponent<BoxCollider>().enabled = false;
	}
	
	void Playfx(){
		fx.SetActive(true);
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
		towerfalledflag = false;
		isInitialized = false;
		fx.SetActive(false);
		_ani.Play("idle");
		// Re-enables the collider that a previous fall turned off.
		hurtColider.GetComponent<BoxCollider>().enabled = true;
	}
}
