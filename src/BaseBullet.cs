/*
 * Moves a projectile forward each frame, optionally pulling it down by gravity, destroys it once
 * its lifetime runs out, and sends its damage to the parent of any layer-11 collider it enters.
 */
using UnityEngine;

public class BaseBullet : MonoBehaviour {

	public bool gravityEnabled;
	[SerializeField]private GameObject body;
	public float speed = 4;
	public float lifeTime = 4;

	float verticalSpeed;
	float damage = 1;
	float gravity = 20;
	float remainLife = 4;
	public bool isAoe = true;
	// Use this for initialization
	void Start () {
		transform.eulerAngles = new Vector3(0, 90, 0);
		remainLife = lifeTime;
	}

	void SetDamage(float d){
		damage = d; 
	}
	
	// Update is called once per frame
	void Update () {
		if(gravityEnabled){
			verticalSpeed = verticalSpeed - (gravity * Time.deltaTime );
		}
		transform.Translate(0,verticalSpeed * Time.deltaTime, speed*Time.deltaTime);
		if(remainLife > 0){
			remainLife -= Time.deltaTime;
		}else{
			Destroy(gameObject);
		}

	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == 11) {
			Debuger.Log("hitMonster");
			other.transform.parent.gameObject.SendMessage ("Hurt", damage);
			// A non-AoE bullet stops hitting after its first target, but the object keeps moving
			// until its lifetime ends.
			if(!isAoe){
				gameObject.GetComponent<Collider>().enabled = false;
				Destroy(body);
			}
    	}
	}
	
}
