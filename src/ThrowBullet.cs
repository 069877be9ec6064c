/*
 * Flies a projectile in an arc toward a target given to StartMove, through a coroutine that steers
 * it each frame. When it arrives and the target is still active, it sends Hurt and spawns an
 * impact effect. A trigger contact with layer 8 or 9 ends the flight early, and layer 8 objects
 * receive HurtNoEffect. Every ending shows the explosion and destroys the object after 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class ThrowBullet : MonoBehaviour
{
	public float speed = 10;
	GameObject target;
	public float damage;

	private bool move = true;
	bool isDie;
	Vector3 targetPos;
	public GameObject explodefx;
	public GameObject bullet;
	public GameObject attacktarget;
	float distanceToTarget;
	void  Start ()
	{
		transform.eulerAngles = new Vector3 (0, 90, 0);
		explodefx.SetActive(false);
	}
		
	public void StartMove (GameObject t)
	{
		target = t;
		// The starting distance is the reference for how far the arc tilts later.
		distanceToTarget = Vector3.Distance (transform.position, target.transform.position);
		StartCoroutine (Shoot ());

	}
	
	
	public void SetDamage(float d)
	{
		this.damage=d;
	}

	IEnumerator Shoot ()
	{
		// The loop ends on arrival, on a trigger hit (isDie), or when the target is destroyed or
		// inactive.
		while (!isDie&&target&&move&&target.activeSelf) {
			if(target.activeSelf){
			 targetPos = target.transform.position + new Vector3 (0, 0.4f, 0);
 			}
			transform.LookAt (targetPos);
			// The nose is pitched up in proportion to the distance left. Example: a start distance
			// of 10 with 5 left gives 0.5 × 45 = 22.5°. At launch this is clamped to 42°.
			float angle = Mathf.Min (1, Vector3.Distance (transform.position, targetPos) / distanceToTarget) * 45;
			transform.rotation = transform.rotation * Quaternion.Euler (Mathf.Clamp (-angle, -42, 42), 0, 0);
			
			var currentDist = Vector3.Distance (transform.position, targetPos);
			
			if (currentDist < 0.3f) {
				move = false;
 			}
			
			// The step is capped at the remaining distance, so the projectile never passes the aim
			// point.
			transform.Translate (Vector3.forward * Mathf.Min (speed * Time.deltaTime, currentDist));
 			yield return null;
		}
		// Damage and the impact effect apply only if the flight ended without a trigger hit and
		// the target is still active.
		if (!isDie&&target&&target.activeSelf) {
			target.SendMessage("Hurt",this.damage);
			Instantiate (GameFxManager.SharedInstance.GetGameFx ("H31_fireball_bao"), transform.position, Quaternion.identity);
		}
		isDie=true;
		GetComponent<SphereCollider>().enabled=false;
		bullet.SetActive(false);
		explodefx.SetActive(true);
		Invoke ("DestroyBullet", 0.5f);
		
		
	}


	
	
	
	void OnTriggerEnter (Collider other)
	{
		
		if (other.gameObject.layer == 8) {
			Debuger.Log("hitHero");
			other.gameObject.SendMessage("HurtNoEffect",damage);
			isDie=true;
			bullet.SetActive(false);
			GetComponent<SphereCollider>().enabled=false;
			explodefx.SetActive(true);
			Invoke ("DestroyBullet", 0.5f);
			
		}else if (other.gameObject.layer == 9) {
			isDie = true;
			bullet.SetActive(false);
			GetComponent<SphereCollider>().enabled=false;
			explodefx.SetActive(true);
			Invoke ("DestroyBullet", 0.5f);
		}
		
	}
	
	void DestroyBullet ()
	{
		Destroy (this.gameObject);
	}
	
}
