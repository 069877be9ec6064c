/*
 * Moves a fired projectile left each frame once the game has started and the "Princess" reference
 * is cached, optionally pulling it down with a growing fall speed. It destroys itself on touching
 * layer 8 (after sending HurtWithPercentage with damageLevel1) or layer 9, or once that reference
 * is more than 8 units to its right.
 */
using UnityEngine;

public class CannonBullet : MonoBehaviour {

	public bool gravityEnabled;
	public float speed = 4f;
	float gravity = 20f;
	float verticalSpeed;
	GameObject mainHero;
	bool isInitialized;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (!isInitialized && GameStateManager.gameStarted) {
			isInitialized = true;
			mainHero = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}

		if(gravityEnabled)
		{
			// Gravity 20 lowers verticalSpeed by 20 per second, so after half a second the bullet
			// drops at 10 units per second while still moving left at speed.
			verticalSpeed -= gravity * Time.deltaTime;
		}

		if (isInitialized) {
			transform.Translate(-1 * speed * Time.deltaTime, verticalSpeed * Time.deltaTime, 0);
		}

		if (isInitialized) {
			if (mainHero.transform.position.x - transform.position.x > 8) {
				Destroy(gameObject);
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == 8)
		{
			Debuger.Log("hitHero");
			other.gameObject.SendMessage("HurtWithPercentage", ObstructsInfo.damageLevel1);
			Destroy(gameObject);
		}
		if(other.gameObject.layer == 9)
		{
			
			Destroy(gameObject);
		}
	}
}
