/*
 * Damages layer-8 objects that touch this obstacle and repeats the hit, with a cooldown, while
 * they stay inside. It removes itself once the cached "Princess" reference is more than 15 units
 * past it. OnTriggerEnter and OnTriggerStay send HurtWithPercentage and clear multitriggerFlag;
 * Update counts the time since then and sets the flag again after 1.5 s, so a lingering contact is
 * hurt at most once per 1.5 s. A layer-12 trigger plays "broke" if an Animation is assigned and
 * schedules Die, which pools or destroys the object by game mode.
 */
using UnityEngine;
using PathologicalGames;

public class StaticObstruct : MonoBehaviour {

	float multitriggerInterval;
	bool multitriggerFlag = true;
	bool triggerflag = true;
	public int damagelevel;
	float obstructdamage;
	[SerializeField] Animation _ani;
	[SerializeField] AudioSource hurt;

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

		// damagelevel 1 to 3 picks the ObstructsInfo value; any other value leaves obstructdamage
		// at 0.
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
			// When levelID is −1, only the entry hit is scaled to a quarter, e.g. damage 20
			// becomes 5; the repeated hits from OnTriggerStay use the full value.
			if (LevelModeResourceManager.levelID == -1) {
				other.gameObject.SendMessage("HurtWithPercentage", obstructdamage * 0.25f);
			} else {
				other.gameObject.SendMessage("HurtWithPercentage", obstructdamage);
			}
			PlayHurtAudio();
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
		// Without an Animation there is no broke clip to time Die from, so a layer-12 hit does
		// nothing.
		if (!_ani) {
			return;
		}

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
		
		if(multitriggerInterval > 1.5f)
		{
			multitriggerFlag = true;
			multitriggerInterval = 0.0f;
		}
	}

	void PlayHurtAudio() {
		if (hurt != null) {
			hurt.Play();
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
		
		if (_ani) {
			_ani.Play("idle");
		}
		multitriggerInterval = 0.0f;
		multitriggerFlag = true;
	}
}
