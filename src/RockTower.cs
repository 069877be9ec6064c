/*
 * Runs a collapsing-tower trap from the x distance to the cached "Princess" reference. Within 14
 * units ahead it plays "atk1", and under 5 units it starts the collapse on timers. towerfall plays
 * "atk2" at 0.7 s; at 1.3 s the effect appears, the sound plays and the hurt collider is switched
 * off, 0.6 s after the collapse animation begins. Broke sets towerfalledflag so neither stage
 * starts after a layer-12 hit, plays "broke" and schedules Die. Die returns the tower to the scene
 * pool in endless mode or destroys it.
 */
using UnityEngine;
using PathologicalGames;

public class RockTower : MonoBehaviour {

    bool towerfalledflag;
    [SerializeField] Animation _ani;
    [SerializeField] GameObject fx;
	[SerializeField] AudioSource towerfallaudio;
	[SerializeField] GameObject hurtColider;

	public BelongedScene belongedScene;
	string poolName;
	GameObject princess;
	bool isInitialized;

    // Use this for initialization
    void Start () {
		fx.SetActive(false);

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

	void OnSpawned(PathologicalGames.SpawnPool pool) {
		ResetObstruct();
	}
	
	// Update is called once per frame
	void Update () {
		if (!isInitialized && GameStateManager.gameStarted) {
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}
		
		if (isInitialized) {
			if(transform.position.x - princess.transform.position.x < 14 && !towerfalledflag)
			{
				_ani.Play("atk1");
			}
		}
		
		if (isInitialized) {
			if(transform.position.x - princess.transform.position.x < 5 && !towerfalledflag)
			{
				towerfalledflag = true;
				
				Invoke("towerfall", 0.7f);
				
				Invoke("Playfx", 1.3f);
				Invoke("PlayTowerFallAudio", 1.3f);
				Invoke("SetColiderFalse", 1.3f);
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
	
	void PlayTowerFallAudio() {
		towerfallaudio.Play();
	}
	
	void SetColiderFalse(){
		hurtColider.GetComponent<BoxCollider>().enabled = false;
	}
	
	void towerfall()
	{
		_ani.Play("atk2");
	}
	
	void Broke()
	{
		towerfalledflag = true;
		_ani.Play("broke");
		Invoke("Die", _ani["broke"].length + 0.1f);
	}
	
	void Playfx()
	{
		fx.SetActive(true);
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

	/// <summary>
	/// Undoes the collapse for pooled reuse: fx is hidden and the collider enabled again, and
	/// clearing isInitialized makes Update fetch the reference again.
	/// </summary>
	void ResetObstruct() {
		towerfalledflag = false;
		isInitialized = false;
		fx.SetActive(false);
		_ani.Play("idle");
		hurtColider.GetComponent<BoxCollider>().enabled = true;
	}
}
