/*
 * An obstacle that hurts overlapping layer 8 objects by a fixed fraction and breaks when a layer
 * 12 object touches it. Start picks the pool and the fraction from damagelevel. Update starts its
 * idle clip as the princess nears, rearms repeated damage after 1.5 s, and removes it once she is
 * 12 units past. Pooled copies are reset on spawn.
 */
using UnityEngine;

public class Thronball : MonoBehaviour {
	float multitriggerInterval;
	bool multitriggerFlag=true;
	public int damagelevel;
	float obstructdamage;

	bool triggerflag=true;
	
	[SerializeField]Animation _ani;
	public BelongedScene belongedScene;
	string poolName;
	
	#region IniSetting
	GameObject princess;
	bool isInitialized;
	void Start () {
		switch (belongedScene) {
		case BelongedScene.Common:
			poolName="common.gamescene";
			break;
		case BelongedScene.Castle:
			poolName="castle.gamescene";
			break;
		case BelongedScene.Forest:
			poolName="forest.gamescene";
			break;
		case BelongedScene.SeaSide:
			poolName="seaside.gamescene";
			break;
		case BelongedScene.Desert:
			poolName="desert.gamescene";
			break;
		}
		// Levels 1 to 3 map to the ObstructsInfo fractions; any other value leaves obstructdamage
		// at 0.
		switch (damagelevel) {
		case 1:
			obstructdamage=ObstructsInfo.damageLevel1;
			break;
		case 2:
			obstructdamage=ObstructsInfo.damageLevel2;
			break;
		case 3:
			obstructdamage=ObstructsInfo.damageLevel3;
			break;
		}
	}
	
	void OnSpawned (PathologicalGames.SpawnPool pool)
	{
		ResetObstruct ();
	}
	
	#endregion
	
	void OnTriggerEnter (Collider other)
	{
		//collide with princess
		if (other.gameObject.layer == 8) {
			other.gameObject.SendMessage ("HurtWithPercentage", obstructdamage);
			// Entering starts a 1.5 s cooldown, so staying inside does not repeat the hit at once.
			multitriggerFlag=false;
			multitriggerInterval=0f;
		}
		
		if (other.gameObject.layer == 12) {
			
			Broke ();
		}
	}
	void OnTriggerStay (Collider other)
	{
		if (other.gameObject.layer == 8) {
			if (multitriggerFlag)
			{
				other.gameObject.SendMessage ("HurtWithPercentage", obstructdamage);
				multitriggerFlag=false;
				multitriggerInterval=0f;
			}
		}
	}

	void Broke ()
	{
		_ani.Play ("broke");
		// Waits for the broke clip plus 0.1 s before removal.
		Invoke ("Die", _ani ["broke"].length + 0.1f);
	}
	

	void Update ()
	{

		if (!isInitialized && GameStateManager.gameStarted) {
			isInitialized = true;	
			princess = GameRefrenceManager.SharedInstance.GetRefrence ("Princess").gameObject;
		}
		if (isInitialized) {
			// Plays idle once, when the princess is less than 6 units short of it in x, or past
			// it.
			if (princess.transform.position.x - transform.position.x > -6f&&triggerflag) {
				
				_ani.Play ("idle");
				triggerflag=false;
			}
		}

		if (isInitialized) {
			if (princess.transform.position.x - transform.position.x >12f) {
				
				Die ();
			}
		}
		
		if(!multitriggerFlag)
		{
			multitriggerInterval+=Time.deltaTime;
		}
		// Rearms after more than 1.5 s, so an object that stays inside is hurt about every 1.5 s.
		if(multitriggerInterval>1.5f)
		{
			multitriggerFlag=true;
			multitriggerInterval=0f;
		}
	}
	void Die ()
	{
		// Clears any Die still queued by Broke before removing the object.
		CancelInvoke ("Die");
		if (GameStateManager.SharedInstance.gameMode == GameMode.EndlessMode) {
			PathologicalGames.PoolManager.Pools [poolName].Despawn (transform);
		} else {
			Object.Destroy (gameObject);
		}
	}
	void ResetObstruct ()
	{
		// Clearing isInitialized makes Update fetch the princess again after reuse.
		isInitialized = false;
		_ani.Play ("idle1");
		multitriggerInterval=0f;
		multitriggerFlag=true;
		triggerflag = true;
	}
	
}
