/*
 * Runs a falling-flag trap in two stages, keyed to how far the cached "Princess" reference is from
 * it along x. Within 14 units ahead it plays the "akt1" warning; once she is 0.5 units past it, it
 * plays "akt2" and schedules the effect, the audio and the disabling of the hurt collider.
 * flagfalledflag makes the fall happen once per spawn, and Broke sets it too, so neither stage
 * starts after a layer-12 hit. Die returns the object to the scene pool in endless mode or
 * destroys it, and OnSpawned restores the idle state.
 */
using UnityEngine;
using PathologicalGames;

public class FallFlagObstructManager : MonoBehaviour {
	
	bool flagfalledflag;
	[SerializeField] Animation _ani;
	[SerializeField] GameObject fx;
	[SerializeField] AudioSource FlagFallAudio;
	[SerializeField] GameObject hurtColider;

	public BelongedScene belongedScene;
	string poolName;
	GameObject princess;
	bool isInitialized;

	// Use this for initialization
	void Start () {

		// akt2 plays twice as fast as akt1, and fx stays hidden until Playfx turns it on during
		// the fall.
		_ani["akt1"].speed = 1f;
		_ani["akt2"].speed = 2;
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
	
	// Update is called once per frame
	void Update () {
		if (!isInitialized && GameStateManager.gameStarted) {
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}
		
		if (isInitialized) {
			// akt1 is requested while the flag is between 14 units ahead and 0.5 units behind her;
			// past that, the fall below sets flagfalledflag and stops it.
			if(transform.position.x - princess.transform.position.x < 14 && !flagfalledflag)
			{
				_ani.Play("akt1");
			}
		}
		
		if (isInitialized) {
			if(transform.position.x - princess.transform.position.x < -0.5f && !flagfalledflag)
			{
				Invoke("Playfx", 0.4f);
				Invoke("PlayFlagFallAudio", 0.45f);
				flagfalledflag = true;
				_ani.Play("akt2");
				
				// The hurt collider stays enabled for the length of the akt2 clip, then
				// SetColiderFalse switches it off.
				Invoke("SetColiderFalse", _ani["akt2"].length);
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
	
	void PlayFlagFallAudio() {
		FlagFallAudio.Play();
	}

	void SetColiderFalse()
	{
		hurtColider.GetComponent<BoxCollider>().enabled = false;
	}

	void Broke()
	{
		flagfalledflag = true;
		_ani.Play("broke");
		Invoke("Die", 1f);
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

	void OnSpawned(PathologicalGames.SpawnPool pool)
	{
		ResetObstruct();
	}
	
	void ResetObstruct() {
		flagfalledflag = false;
		isInitialized = false;
		_ani.Play("idle");
		fx.SetActive(false);
		// Re-enables the collider that SetColiderFalse turned off, so a reused flag can hit again.
		hurtColider.GetComponent<BoxCollider>().enabled = true;
	}
}
