/*
 * A barrel obstacle that starts its rolling sound when the princess is within 15 units in x and
 * rolls toward negative x once she is within 12. It hurts a layer 8 object on each entry by
 * ObstructsInfo.damageLevel2, and breaks on layer 12 contact. It leaves through Die, despawning in
 * endless mode and being destroyed otherwise, also once she is 15 units past.
 */
using UnityEngine;

public class WoodBarrelObstructManager : MonoBehaviour
{
	public float moveSpeed;
	public float rollSpeed;
	float distanceToPrincess;
	
	public BelongedScene belongedScene;
	string poolName;
	[SerializeField] Animation _ani;
	[SerializeField] GameObject parent;
	[SerializeField] AudioSource BarrelRollAudio;
	bool RollAudioTrigger;

	bool triggerflag=true;
	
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
	}

	void InitializeData ()
	{
	}
	#endregion
	
	#region buff and debuff
	
	void OnTriggerEnter (Collider other)
	{
		//collide with princess
		if (other.gameObject.layer == 8) {
			other.gameObject.SendMessage("HurtWithPercentage", ObstructsInfo.damageLevel2);
		}
		
		if (other.gameObject.layer == 12) {
			Broke ();
		}
	}
	#endregion
	
	
	void Die ()
	{
		CancelInvoke ("Die");
		if (GameStateManager.SharedInstance.gameMode == GameMode.EndlessMode) {
			PathologicalGames.PoolManager.Pools [poolName].Despawn (transform);
		} else {
			Object.Destroy (gameObject);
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
			if (princess.transform.position.x - transform.position.x > -15f && !RollAudioTrigger) {
				BarrelRollAudio.Play ();
				RollAudioTrigger = true;
			}
		}
		
		if (isInitialized) {
			if (princess.transform.position.x - transform.position.x > -12f) {
				// Moves in world space so the spin below does not bend the path; the spin is about
				// z at rollSpeed degrees per second.
				transform.Translate (-moveSpeed * Time.deltaTime, 0f, 0f, Space.World);
				transform.Rotate (0f, 0f, rollSpeed * Time.deltaTime);
			}
		}
		
		if (isInitialized) {
			if (princess.transform.position.x - transform.position.x > 15f) {
				
				Die ();
			}
		}
		
	}
	
	void OnSpawned (PathologicalGames.SpawnPool pool)
	{
		ResetObstruct();
	}
	
	void ResetObstruct ()
	{
		triggerflag = true;
		RollAudioTrigger = false;
		// Re-arms the one-shot roll sound and makes Update fetch the princess again.
		isInitialized = false;
		_ani.Play ("idle");
	}

}
