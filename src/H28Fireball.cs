/*
 * Homing projectile: once StartMove gives it a target, a coroutine steers it each frame toward a
 * point 0.4 above that target and ends within 0.5 of it. It then spawns an explosion effect, sends
 * Hurt with its damage and destroys itself; if the target is gone or inactive, it is destroyed
 * without hitting.
 */
using UnityEngine;
using System.Collections;

public class H28Fireball : MonoBehaviour {

	GameObject target;
	float distanceToTarget;
	Vector3 targetPos = new Vector3();
	float damage = 100000;
	public float speed = 10;
	bool move = true;
	// Use this for initialization
	void Start () {
		transform.eulerAngles = new Vector3(0, 90, 0);
	}

	void StartMove(GameObject t){
		target = t;
		distanceToTarget = Vector3.Distance(transform.position, target.transform.position);
		StartCoroutine(Shoot());
	}

	void SetDamage(float d){
		damage = d; 
	}
	
	IEnumerator Shoot()
	{
		while (move && (target != null) && (target.activeSelf))
		{
			if (target.activeSelf)
			{
				targetPos = target.transform.position + new Vector3(0, 0.4f, 0);
			}
			
			transform.LookAt(targetPos);
			
			// The yaw offset shrinks with the ratio of remaining to starting distance: at the
			// start 45 is clamped to -42 degrees, and halfway it is -22.5, so the path curves in.
			float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45;
			transform.rotation = transform.rotation * Quaternion.Euler(0, Mathf.Clamp(-angle, -42, 42) , 0);
			float currentDist = Vector3.Distance(transform.position, targetPos);
			if (currentDist < 0.5f) 
			{
				move = false;
			}
			
			transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
			
			yield return null;
		}

		if ((target != null) && target.activeSelf) 
		{
			Instantiate(GameFxManager.SharedInstance.GetGameFx("H31_fireball_bao"), 
			            transform.position, Quaternion.identity);
			
			target.SendMessage("Hurt", damage);
		}
		
		Destroy(gameObject);
	}
}
