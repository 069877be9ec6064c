/*
 * Runs a falling-stone trap keyed to the x distance to the cached "Princess" reference. Within 14
 * units ahead it plays "atk1", and once she is more than 1 unit past it the stone falls with
 * "atk2". The hit effect and sound are scheduled 0.1 s before atk2 ends, and the hurt collider is
 * switched off when it ends. A layer-12 trigger plays "broke" and schedules Die, which returns the
 * object to the scene pool in endless mode or destroys it; OnSpawned restores the idle state for
 * reuse.
 */
using UnityEngine;
using PathologicalGames;

public class FallStone : MonoBehaviour {
	
	bool treefalledflag;
	[SerializeField] Animation _ani;
	[SerializeField] GameObject hitfx;
	[SerializeField] AudioSource Stonehitaudio;
	[SerializeField] GameObject hurtColider;
	bool isBroke;

	public BelongedScene belongedScene;
	string poolName;
	GameObject princess;
	bool isInitialized;

	// Use this for initialization
	void Start () {

		Stonehitaudio.pitch = 1f;
		hitfx.SetActive(false);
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
			// The isBroke check keeps atk1 from replacing the broke animation while Die is
			// pending.
			if(transform.position.x - princess.transform.position.x < 14 && !treefalledflag && !isBroke)
			{
				_ani.Play("atk1");
			}
		}

		if (isInitialized) {
			// With a 1.2 s atk2 clip, the effect and audio start 1.1 s after the drop and the
			// collider is switched off at 1.2 s.
			if(transform.position.x - princess.transform.position.x < -1 && !treefalledflag)
			{
				treefalledflag = true;
				stonefall();
				Invoke("PlayHitfx", _ani["atk2"].length - 0.1f);
				Invoke("PlayHitAudio", _ani["atk2"].length - 0.1f);
				Invoke("SetColiderFalse", _ani["atk2"].length);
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
	
	void PlayHitAudio()
	{
		Stonehitaudio.Play();
	}
	
	void stonefall()
	{
		_ani.Play("atk2");
	}
	
	void PlayHitfx()
	{
		hitfx.SetActive(true);
	}
	
	void Broke()
	{
		isBroke = true;
		_ani.Play("broke");
		Invoke("Die", _ani["broke"].length + 0.1f);
	}
	
	void SetColiderFalse()
	{
		hurtColider.GetComponent<Collider>().enabled = false;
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
		isInitialized = false;
		_ani.Play("idle");
		treefalledflag = false;
		hitfx.SetActive(false);
		// Re-enables the collider that SetColiderFalse disabled, so a reused stone can hit again.
		hurtColider.GetComponent<Collider>().enabled = true;
		isBroke = false;
	}
}
