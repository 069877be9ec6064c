/*
 * Homing arrow: after StartMove it steers each frame toward a point 0.4 above the target, tilting
 * its aim about its x axis by up to 42 degrees in proportion to the remaining distance, and it
 * stops within 0.3. On arrival at an active target it sends Hurt with its damage and spawns a hit
 * effect, and it destroys itself either way.
 */
using UnityEngine;
using System.Collections;

public class HArrow : MonoBehaviour {

	GameObject target;
	float distanceToTarget;
	Vector3 targetPos = new Vector3();
	float damage = 1;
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
		while ((target != null) && move && (target.activeSelf))
		{
			if (target.activeSelf)
			{
				targetPos = target.transform.position + new Vector3(0, 0.4f, 0);
			}
			
			transform.LookAt(targetPos);
			
			float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45;
			transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -42, 42), 0, 0);
			float currentDist = Vector3.Distance(transform.position, targetPos);
			if (currentDist < 0.3f) 
			{
				move = false;
			}
			
			// The step is capped at the remaining distance, so the arrow never moves past the
			// target point.
			transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
			
			yield return null;
		}

		if ((target != null) && target.activeSelf) 
		{
			target.SendMessage("Hurt", damage);
			
			Instantiate(GameFxManager.SharedInstance.GetGameFx("arrowHitFx"), transform.position, Quaternion.identity);
		}
		
		Destroy(gameObject);
	}
}
