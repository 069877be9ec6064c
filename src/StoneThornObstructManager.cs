/*
 * Damages layer-8 objects touching the thorns and repeats the hit while they stay inside, no more
 * than once per 1.5 s. It removes itself once the cached "Princess" reference is over 15 units
 * past it. Start picks the damage from ObstructsInfo by damagelevel. Each hit clears
 * multitriggerFlag and zeroes the timer; Update adds frame time while the flag is clear and sets
 * it again once the total passes 1.5 s. A layer-12 trigger plays "broke" and schedules Die, which
 * returns the object to the scene pool in endless mode or destroys it.
 */
using UnityEngine;
using PathologicalGames;

public class StoneThornObstructManager : MonoBehaviour {

	float multitriggerInterval;
	bool multitriggerFlag = true;
	bool triggerflag = true;
	public int damagelevel;
	float obstructdamage;
	[SerializeField] Animation _ani;

	public BelongedScene belongedScene;
	string poolName;
	GameObject princess;
	bool isInitialized;

	// Use this for initialization
	void Start () {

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

		switch(damagelevel)
		{
		case 1:
			obstructdamage = ObstructsInfo.damageLevel1;
			break;
		case 2:
			obstructdamage = ObstructsInfo.damageLevel2;
			break;
		case 3:
			obstructdamage = ObstructsInfo.damageLevel3;
			break;
		default:
			break;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		
		if(other.gameObject.layer == 8)
		{
			other.gameObject.SendMessage("HurtWithPercentage", obstructdamage);
			
			// Entering counts as a hit, so OnTriggerStay waits a full 1.5 s before the next one.
			multitriggerFlag = false;
			multitriggerInterval = 0.0f;
		}
		
		if(other.gameObject.layer == 12)
		{
			Broke();
		}
	}

	void OnTriggerStay(Collider other) {
		if(other.gameObject.layer == 8 && multitriggerFlag)
		{
			other.gameObject.SendMessage("HurtWithPercentage", obstructdamage);
			
			multitriggerFlag = false;
			multitriggerInterval = 0.0f;
		}
	}
	
	void Broke()
	{
		_ani.Play("broke");
		Invoke("Die", _ani["broke"].length + 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
		if (!isInitialized && GameStateManager.gameStarted) {
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}

		if (isInitialized) {
			if (princess.transform.position.x - transform.position.x > 15) {
		        
		        Die();
			}
		}

		if(!multitriggerFlag)
		{
			multitriggerInterval += Time.deltaTime;
		}
		
		// At 60 fps, about 91 frames of 1/60 s must pass before the interval exceeds 1.5 and the
		// next hit is allowed.
		if(multitriggerInterval > 1.5f)
		{
			multitriggerFlag = true;
			multitriggerInterval = 0.0f;
		}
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
		triggerflag = true;
		isInitialized = false;
		_ani.Play("idle");
		multitriggerInterval = 0.0f;
		multitriggerFlag = true;
	}
}
