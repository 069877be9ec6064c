/*
 * Homing fireball: after StartMove it faces a point 0.7 above the target each frame and flies
 * straight at it, stopping within 0.5. On arrival at an active target it spawns an explosion
 * effect and sends BaseHurt to layer-8 targets or Hurt to others, and it destroys itself either
 * way.
 */
using UnityEngine;
using System.Collections;

public class HFireball : MonoBehaviour {

	GameObject target;
	float damage = 0;
	float distanceToTarget;
	Vector3 targetPos = new Vector3();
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
				targetPos = target.transform.position + new Vector3(0, 0.7f, 0);
			}
			
			transform.LookAt(targetPos);
			
			float currentDist = Vector3.Distance(transform.position, targetPos);
			if (currentDist < 0.5f) 
			{
				move = false;
			}
			
			// The full speed step is taken each frame, with no cap at the remaining distance.
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
			
			yield return null;
		}
		
		if ((target != null) && target.activeSelf) 
		{
			Instantiate(GameFxManager.SharedInstance.GetGameFx("H31_fireball_bao"), 
			            transform.position, Quaternion.identity);

			if(target.layer == 8){
				target.SendMessage("BaseHurt", damage);
			}else{
				target.SendMessage("Hurt", damage);
			}
		}
		
		Destroy(gameObject);
	}
}
