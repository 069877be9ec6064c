/*
 * Drives a cannon obstacle that, once the game has started, watches the cached "Princess"
 * reference, fires bullet prefabs while she is near, and removes itself once she is left behind.
 * Update fires and schedules ReloadBullet, and that 1.5 s timer is what clears fireflag, so shots
 * come at most once per reload. A layer-12 trigger breaks it: "broke" plays and Die is scheduled.
 * Die returns it to the scene's pool in endless mode or destroys it, and OnSpawned resets the
 * flags so a pooled reuse starts fresh.
 */
using UnityEngine;
using PathologicalGames;

public class CannonObstructManager : MonoBehaviour {

	bool fireflag;
	[SerializeField] Animation _ani;
	[SerializeField] GameObject bullet;
	[SerializeField] AudioSource CannonFireAudio;
	bool isBroke;

	public BelongedScene belongedScene;
	string poolName;
	GameObject princess;
	bool isInitialized;

	// Use this for initialization
	void Start () {

		isBroke = false;

		// Maps the scene to the pool name Die despawns into; any other value leaves poolName
		// unset.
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
			// Fires when the princess is less than 12 units to the left or anywhere to the right,
			// e.g. princess at x=3 and cannon at x=10 gives −7, which is greater than −12.
			if(princess.transform.position.x - transform.position.x > -12 && !fireflag){
				Fire();
				Invoke("ReloadBullet", 1.5f);
			}
		}
		
		if (isInitialized) {
			if (princess.transform.position.x - transform.position.x > 15) {
		        
		        Die();
			}
		}
	}
	
	void Broke()
	{
		isBroke = true;
		_ani.Play("broke");
		Invoke("Die", _ani["broke"].length + 0.1f);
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
	
	void Fire()
	{
		if (isBroke) {
			return;
		}
		_ani.Play("atk");
		CannonFireAudio.Play();
		Object.Instantiate(bullet, transform.position + new Vector3(-0.35f, +1.85f, 0), Quaternion.identity);
		
		fireflag = true;
	}
	
	void ReloadBullet()
	{
		fireflag = false;
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == 8)
		{
			other.gameObject.SendMessage("HurtWithPercentage", ObstructsInfo.damageLevel1);
		}
		
		if(other.gameObject.layer == 12)
		{
			Broke();
		}
	}

	void OnSpawned(PathologicalGames.SpawnPool pool)
	{
		ResetObstruct();
	}

	void ResetObstruct() {
		fireflag = false;
		isInitialized = false;
		_ani.Play("idle");
		isBroke = false;
	}
}
