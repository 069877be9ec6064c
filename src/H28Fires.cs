/*
 * Turret that, while switched on by FireOn, collects the parents of layer-11 and layer-15 objects
 * entering its trigger. It fires one fireball per second at the first of them until that target
 * loses the Alive tag, then moves on to the next. FireOn and FireOff toggle the effect and the
 * collider, and Update switches it off after fireCD seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class H28Fires : MonoBehaviour {

	[SerializeField] AudioSource shoots;
	float fireCD = 20;
	float fireTime = 0;
	[SerializeField] GameObject fires;
	bool isFireOn = false;

	float damage = 0;

	bool isAttacking = false;
	List<GameObject> targetList = new List<GameObject>();
	// Use this for initialization
	void Start () {
	}
	
	void Awake()
	{
	}

	void FireOn(float dama)
	{
		damage = dama;
		fires.SetActive (true);
		fireTime = fireCD;
		isFireOn = true;
		gameObject.GetComponent<Collider>().enabled = true;
	}

	void FireOff()
	{
		fires.SetActive (false);
		fireTime = fireCD;
		isFireOn = false;
		
		gameObject.GetComponent<Collider>().enabled = false;
	}

	void Update()
	{
		if(isFireOn){

			if(fireTime > 0){
				fireTime -= Time.deltaTime;
			}else{
				isFireOn = false;
				FireOff();
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {

			if (isFireOn) {
				if (other.gameObject.layer == 11 || other.gameObject.layer == 15) {
					// Entries are parents, kept without duplicates; exit only removes layer-11
					// ones, while layer-15 ones leave the list when their Shoot loop ends.
					if (!targetList.Contains (other.transform.parent.gameObject)) {
						targetList.Add (other.transform.parent.gameObject);
						StartAttack ();
					}
				}
			}
	}

	void OnTriggerExit(Collider other) {
		if (other.gameObject.layer == 11) {
			Debuger.Log(("Monster Exit "+other.transform.parent.gameObject.name));
			if(targetList.Contains (other.transform.parent.gameObject)){
				targetList.Remove(other.transform.parent.gameObject);
			}
		}
	}

	void StartAttack(){
		if(isFireOn && !isAttacking && targetList.Count > 0){
			StartCoroutine(Shoot(targetList[0]));
		}
	}

	IEnumerator Shoot(GameObject target)
	{
		// isAttacking keeps one Shoot running at a time; at the end, StartAttack picks the next
		// queued target.
		isAttacking = true;
		while (isFireOn && target != null && target.tag.Equals("Alive"))
		{
			shoots.Play();
			GameObject fb = (GameObject) Instantiate(GameFxManager.SharedInstance.GetGameFx("H18_Fireball"), 
			                         transform.position + new Vector3(0.5f,0.25f,0), Quaternion.identity);
			
			fb.SendMessage("StartMove", target);
			fb.SendMessage("SetDamage", damage);
			
			yield return new WaitForSeconds(1);
		}
		
		if (targetList.Contains(target))
		{
			targetList.Remove(target);
		}
		
		isAttacking = false;
		
		StartAttack();
	}

}
