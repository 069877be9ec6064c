/*
 * Runs a guillotine trap that drops once per spawn, as soon as the cached "Princess" reference is
 * more than 0.4 units past it along x, and removes itself once she is over 15 units ahead of it.
 * The drop plays the double-speed "atk" clip, plays the cut sound 0.1 s later and switches the
 * hurt collider off after 0.2 s, so the blade can hit only in that short window. A layer-12
 * trigger plays "broke" and schedules Die. Die returns the trap to the scene pool in endless mode
 * or destroys it, and OnSpawned restores the idle, armed state.
 */
using UnityEngine;
using PathologicalGames;

public class GuillotineObstructManager : MonoBehaviour {
	
	bool actionflag;
	[SerializeField] Animation _ani;
	[SerializeField] AudioSource CutAudio;
	[SerializeField] GameObject hurtColider;

	public BelongedScene belongedScene;
	string poolName;
	GameObject princess;
	bool isInitialized;

	// Use this for initialization
	void Start () {
		_ani["atk"].speed = 2;

		switch(belongedScene) {

		case BelongedScene.Common:
			poolName = "common.gamescene";
			break;
		
		case BelongedScene.Castle:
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
		
		default: 
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!isInitialized && GameStateManager.gameStarted) {
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}
		
		if (isInitialized) {
			if(transform.position.x - princess.transform.position.x < -0.4f && !actionflag)
			{
				_ani.Play("atk");
				
				Invoke("PlayCutAudio", 0.1f);
				
				// actionflag stops the drop from starting again on every later frame once she has
				// passed.
				actionflag = true;
				
				Invoke("SetColiderFalse", 0.2f);
			}
		}
		
		if (isInitialized) {
			if (princess.transform.position.x - transform.position.x > 15) {
		        
		        Die();
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == 12)
		{
			Broke();
		}
	}

	void PlayCutAudio() {
		  CutAudio.Play();
	}
	
	void Broke()
	{
		 _ani.Play("broke");
		 Invoke("Die", _ani["broke"].length + 0.1f);
	}

	void SetColiderFalse(){
		 hurtColider.GetComponent<BoxCollider>().enabled = false;
	}
	
	void Die()
	{
		CancelInvoke("Die");
		if (GameStateManager.SharedInstance.gameMode == GameMode.EndlessMode) {
			
            PoolManager.Pools[poolName].Despawn(transform);
        } else {
			Object.Destroy(gameObject);
		}
	}

	void OnSpawned(PathologicalGames.SpawnPool pool)
	{
		ResetObstruct();
	}

	void ResetObstruct() {
		actionflag = false;
		isInitialized = false;
		_ani.Play("idle");
		hurtColider.GetComponent<BoxCollider>().enabled = true;
	}
}
