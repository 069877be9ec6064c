/*
 * Extends BaseMonster with a ranged attack. Once the monster is within 18 units ahead of the
 * princess, it fires a bullet about every second. It stops shooting and switches to melee when its
 * target list is non-empty and matches the hero count. Each shot plays its animation first and
 * spawns the bullet 0.5 s later.
 */
using UnityEngine;

public class NormalShootMonster : BaseMonster
{
	[SerializeField] private GameObject bullet;
	[SerializeField] private Transform bulletT;
	[SerializeField] private AudioSource shoots;
	
	private bool isShooting;
	private float shootTime;
	private float shootCD=1f;
	private bool shootTrigger=true;
	private bool isStartAttack;

	void Start ()
	{		
		base.Start();
		
	}
	
	void Update ()
	{
		if(isReset)
		{
		isReset=false;
			isShooting=false;
			shootTrigger=true;
			shootTime=0;
			isStartAttack=false;
		}
		
		base.Update ();
		if(!isInitialized)
		{
			return;
		}
		// All attack logic runs only while the princess is tagged "Alive".
		if(princess.tag.Equals("Alive")){
		
		if(!isStartAttack)
		{
			if(attackTargetList.Count > 0 && this.attackTargetList.Count == GameHeroManager.SharedInstance.curHeroCount)
			{
				isShooting=false;
				isStartAttack=true;
			// Clearing isShooting here also cancels any bullet that is pending in Shoot2.
			MeleeStartAttack();
			return;
			}
		}
			
		
			if(shootTrigger){
			// The shot distance is x only: 18 units or less ahead of the princess, or anywhere
			// behind her.
			if((transform.position.x - princess.transform.position.x)<18)
			{
				
				shootTrigger=false;
				isShooting=true;
			}
			}
		
		
		if (!isDie&&isShooting) {
			
			// shootTime starts at 0, so it first counts below zero and the first shot fires a
			// frame later. After that, shots are shootCD apart.
			if (shootTime < 0) {
				shootTime = shootCD;
				Shoot();
			}
			
			else {
				shootTime -= Time.deltaTime;
				
				}
			}
		
		}
	}
	
	
	void Shoot ()
	{
		if(isDie)
		{
			return;
		}
		PlayAni ("shoot");
		
 		Invoke ("Shoot2", 0.5f);		
	}
	
	void Shoot2 ()
	{
		if(isDie)
		{
			return;
		}
		// This is checked again because the monster may have switched to melee during the 0.5 s
		// delay.
		if(isShooting){
		shoots.Play();
		Quaternion rot = Quaternion.identity;
		rot.eulerAngles = new Vector3 (0, 0, 0);
		GameObject go;
		go = (GameObject)Instantiate(bullet, new Vector3(bulletT.position.x , bulletT.position.y, 0), rot);
			go.SetActive(true);
			// The damage reaches the spawned copy through its SetDamage message.
			go.SendMessage("SetDamage",this.damage);
	}
	}
}
