/*
 * Runs a falling-tree trap from the x distance to the cached "Princess" reference. Within 14 units
 * ahead it plays "shake", and once she is under 2.8 units away the fall is scheduled on timers.
 * treefall and PlayTreeFallAudio return early if the tree was broken in the meantime, so a
 * layer-12 hit during the delay stops the fall animation and its sound. Die sends the tree to the
 * scene pool in endless mode or destroys it, and OnSpawned resets it for reuse.
 */
using UnityEngine;
using PathologicalGames;

public class FallTree : MonoBehaviour {
	
	bool treefalledflag;
	[SerializeField] Animation _ani;
	[SerializeField] AudioSource TreeFallAudio;
	[SerializeField] GameObject hurtColider;
	bool isBroke;

	public BelongedScene belongedScene;
	string poolName;
	GameObject princess;
	bool isInitialized;

	// Use this for initialization
	void Start () {

		// atk runs at double speed, and Update times the audio and the collider from half of its
		// length alongside this.
		_ani["atk"].speed = 2;
		isBroke = false;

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
			if(transform.position.x - princess.transform.position.x < 14 && !treefalledflag && !isBroke)
			{
				_ani.Play("shake");
			}
		}
		
		if (isInitialized) {
			if(transform.position.x - princess.transform.position.x < 2.8f && !treefalledflag)
			{
				treefalledflag = true;
				
				// With a 1 s atk clip, the fall starts at 0.6 s, the sound plays at 1.0 s and the
				// hurt collider is off at 1.1 s, half a clip after the fall begins.
				Invoke("treefall", 0.6f);
				Invoke("PlayTreeFallAudio", 0.5f + _ani["atk"].length / 2);
				Invoke("SetColiderFalse", 0.6f + _ani["atk"].length / 2);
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
	
	void PlayTreeFallAudio() {
		if (isBroke) {
			return;
		}
		TreeFallAudio.Play();
	}
	
	void treefall()
	{
		if (isBroke) {
			return;
		}
		_ani.Play("atk");
	}
	
	void Broke()
	{
		isBroke = true;
		_ani.Play("broke");
		Invoke("Die", _ani["broke"].length + 0.1f);
	}
	
	void SetColiderFalse()
	{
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
		treefalledflag = false;
		isInitialized = false;
		_ani.Play("idle");
		hurtColider.GetComponent<BoxCollider>().enabled = true;
		isBroke = false;
	}
}
