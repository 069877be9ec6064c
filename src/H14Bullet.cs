/*
 * Releases three child bullets in sequence: the first at start, the second after 0.3 s and the
 * third after 0.6 s. Each is detached from this parent and given the stored damage, and the parent
 * destroys itself after the last.
 */
using UnityEngine;

public class H14Bullet : MonoBehaviour {

	[SerializeField]private GameObject bullet1;
	[SerializeField]private GameObject bullet2;
	[SerializeField]private GameObject bullet3;

	float damage = 0;
	// Use this for initialization
	void Start () {
		bullet1.transform.parent = null;
		Invoke("EnableBullet2",0.3f);
		Invoke("EnableBullet3",0.6f);
	}

	void SetDamage(float dama){
		damage = dama;
		bullet1.SendMessage("SetDamage",dama);
	}

	void EnableBullet2(){
		bullet2.SetActive(true);
		bullet2.transform.parent = null;
		bullet2.SendMessage("SetDamage",damage);
	}
	void EnableBullet3(){
		bullet3.SetActive(true);
		bullet3.transform.parent = null;
		bullet3.SendMessage("SetDamage",damage);
		Destroy(gameObject);
	}
}
