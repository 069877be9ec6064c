/*
 * A bounce pad for the "Hero_0" layer 8 object, which must touch it from no lower than 1 unit
 * below the pad's y. It passes the object the iTweenMovePath points and speed through
 * Princess.CallBounce. It then plays the "shoot" animation and bounce sound once per current hero,
 * spaced 0.8/RunSpeed seconds apart. deliverSuccess allows one launch until pool reuse resets it.
 */
using UnityEngine;

public class MushRoom : MonoBehaviour {
	
	[SerializeField] iTweenMovePath _sPath;
	[SerializeField] Animation _ani;
	[SerializeField] AudioSource bounces;
	
	private Transform[] path;
	
	private bool deliverSuccess = false;
	private int bounceCount = 0;
	
	public float speed = 28;
	
	[SerializeField] private GameObject flag;
	
	private float delayTime;
	
	// Use this for initialization
	void Start () {
		path = _sPath.path;
		// The path is copied out above before the flag object is destroyed.
		Destroy(flag);
		// Computed once at start. For example, a RunSpeed of 8 gives 0.1 s between repeats.
		delayTime = (0.8f / GameSceneSetting.RunSpeed);
	}
	
	private void OnSpawned(PathologicalGames.SpawnPool pool){
		myPool = pool;
		isInitialized = false;
		deliverSuccess = false;
	}
	PathologicalGames.SpawnPool myPool;
	private Transform mainHero;
	private bool isInitialized = false;
	// Update is called once per frame
	void Update () {
		if (!isInitialized && GameStateManager.gameStarted){
			isInitialized = true;
			if(mainHero == null){
				mainHero = GameRefrenceManager.SharedInstance.GetRefrence("Princess");
			}
		}
		if(isInitialized){
			// After the princess is 15 units past it, the mushroom is despawned to its pool in
			// endless mode and destroyed otherwise.
			if(mainHero.transform.position.x - transform.position.x > 15f)
			{
				if(GameStateManager.curGameMode == GameMode.EndlessMode)
					myPool.Despawn(transform);
				else
					Destroy(this.gameObject);
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer==8 && !deliverSuccess && other.gameObject.name.Contains("Hero_0"))
		{
			if(other.gameObject.transform.position.y > transform.position.y - 1f)
			{	
				other.gameObject.GetComponent<Princess>().CallBounce(path, speed);
				deliverSuccess = true;
				// One effect repeat per hero, so three heroes give three plays.
				bounceCount = GameHeroManager.SharedInstance.curHeroCount;
				BounceEffect();
			}
		}
	}
	
	void BounceEffect(){
		
		if(bounceCount > 0){
			bounceCount--;
			_ani.Play("shoot");
			bounces.Play();
			// Re-invokes itself by name until bounceCount reaches 0.
			Invoke("BounceEffect", delayTime);
		}
	}
}
