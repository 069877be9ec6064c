/*
 * A swinging axe obstacle that shakes once the princess is less than 15 units ahead and breaks
 * when shot. Start slows the shake clip to 0.7 speed and stores its real duration. Update plays
 * the clip and steps a timer that plays one sound 0.67 s into each swing cycle and the other half
 * a cycle later. It is removed once the princess is more than 15 units past it, and OnSpawned
 * resets the timer and flags.
 */
using UnityEngine;
using PathologicalGames;
public class ShakeAxe : MonoBehaviour {

	[SerializeField] private Animation _ani;
	
	[SerializeField] private AudioSource shake1;
	[SerializeField] private AudioSource shake2;
	/// <summary>
	/// Seconds into the current shake cycle, wrapped to 0 each time it reaches length.
	/// </summary>
	float t;
	bool shake1trigger;
	bool shake2trigger;
	/// <summary>
	/// Real duration of one shake cycle after the speed change.
	/// </summary>
	float length;
	
	bool isbroke;
	
	public BelongedScene belongedScene;
	
	string poolName;
	
	GameObject princess;
	bool isInitialized = false;
	// Use this for initialization
	void Start () {

		shake1.volume = 1.2f;
		shake2.volume = 1.2f;

		_ani["shake"].speed = 0.7f;
		// Example: a 1.4 s clip at speed 0.7 lasts 2 s.
		length = _ani["shake"].length/_ani["shake"].speed;
		isbroke = false;

			switch (belongedScene) {
			case BelongedScene.Common :
				poolName = "common.gamescene";
				break;
			case BelongedScene.Castle : 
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
			}
	}
	bool triggerflag = true;
	
	// Update is called once per frame
	void Update () {
		
		if(!isInitialized && GameStateManager.gameStarted){
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}
		
		if(isInitialized){
			// This stays true after the princess passes, so shaking and sounds go on until
			// removed.
			if(this.transform.position.x - princess.transform.position.x < 15f){
				
				if(!isbroke){
					_ani.Play("shake");	
				}
				


				
				PlayShakeAudio();
				
			}
		}
		
		if(isInitialized){
			if(princess.transform.position.x - this.transform.position.x > 15){
				Die ();
			}
		}
		
	}
	
	
	void OnTriggerEnter(Collider other){
		
		if(other.gameObject.layer == LayerMask.NameToLayer("bullet")){
			Broke();
		} 
	}
	
	
	void Broke(){
		isbroke = true;
		_ani.Play("broke");
		Invoke("Die",_ani["broke"].length + 0.1f);
		
	}
	
	void Die(){
		CancelInvoke("Die");
		if(GameStateManager.SharedInstance.gameMode == GameMode.LevelMode){
			Destroy(this.gameObject);
		}else{
			PoolManager.Pools[poolName].Despawn(this.transform);
		}
		
	}
	
	
	void PlayShakeAudio(){
		
		// A broken axe stops its sounds and leaves the timer where it was.
		if(isbroke){
			return;
		}
		
		t += Time.deltaTime;
		
		
		// Wrapping the timer re-arms both sounds for the next cycle.
		if(t >= length){
			t = 0;
			
			shake1trigger = false;
			shake2trigger = false;
		}
		
		if(t>= 0.67f && !shake1trigger){
			shake1.Play();
			shake1trigger = true;
		}
		
		// With a 2 s cycle, shake1 plays at 0.67 s and shake2 at 1.67 s.
		if(t>= 0.67f+length/2 && !shake2trigger){
			shake2.Play();
			shake2trigger = true;
		}
	}
	
	void OnSpawned(SpawnPool pool){
		ResetObstruct();
		
	}
	void ResetObstruct(){
		t = 0;
		shake1trigger = false;
		shake2trigger = false;
		triggerflag = true;
		
		
		isInitialized = false;
		isbroke = false;
		// Cleared so shaking and sounds resume after a respawn.
		_ani.Play("idle");
	}
}
