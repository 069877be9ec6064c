/*
 * Moves a projectile left along its local x axis, with optional gravity pulling it down, once the
 * game has started. When it first hits something on layer 8 or 9 it shows an explosion and removes
 * itself half a second later. Objects on layer 8 also receive HurtWithEffect with the bullet's
 * damage. If the "Princess" object gets more than 8 units ahead of the bullet on x, the bullet is
 * destroyed at once.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public float damage =1;
	public float speed = 4;
	float gravity = 20;
	public bool gravityEnabled;
	float verticalSpeed;
	GameObject mainHero;
	bool isInitialized;
	bool isDie;
	public GameObject explodefx;
	public GameObject bullet;
	
	void  Start ()
	{
		// Hides the explosion until a hit turns it on.
		explodefx.SetActive(false);
	}
	
	public void SetDamage(float d)
	{
		this.damage=d;
	}
	
	void  Update ()
	{
		
		// Caches the "Princess" object once the game has started. Until then the bullet neither
		// moves nor checks its distance.
		if (!isInitialized && GameStateManager.gameStarted) {
			isInitialized=true;
			mainHero = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}
		
		if(!isDie&&gravityEnabled){
		// Vertical speed grows each frame, so the drop speeds up: with gravity 20, after 0.5 s it
		// moves down at 10 units per second.
		verticalSpeed -= gravity * Time.deltaTime;
		}
		if (!isDie&&isInitialized) {
			transform.Translate (-1 * speed * Time.deltaTime, verticalSpeed * Time.deltaTime, 0);
		}
 		
		if (isInitialized) {
			// Example: hero at x = 20 and bullet at x = 11 gives 9 > 8, so the bullet is
			// destroyed.
			if (mainHero.transform.position.x - transform.position.x > 8) {
				isDie=true;
				Destroy (this.gameObject);
			}
		}
		
	}
	
	void OnTriggerEnter (Collider other)
	{
		
		if (other.gameObject.layer == 8) {
			Debuger.Log("hitHero");
			other.gameObject.SendMessage("HurtWithEffect",damage);
			isDie=true;
			// Turning the collider off stops the same hit from firing again while the explosion
			// plays.
			GetComponent<SphereCollider>().enabled=false;
			bullet.SetActive(false);
			explodefx.SetActive(true);
			// The 0.5 s delay keeps the object alive while the explosion effect plays.
			Invoke ("DestroyBullet", 0.5f);
			
			
		}else if (other.gameObject.layer == 9) {
			isDie = true;
			GetComponent<SphereCollider>().enabled=false;
			bullet.SetActive(false);
			explodefx.SetActive(true);
			Invoke ("DestroyBullet", 0.5f);
		}
		
		
	}
	
	void DestroyBullet ()
	{
		Destroy (this.gameObject);
	}
}
