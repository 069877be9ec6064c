/*
 * Drives one dungeon enemy. It loads its stats, waits for the game to start, and tracks heroes
 * inside its trigger in a slot-keyed table. It picks a target from that table and runs a melee or
 * ranged attack coroutine that times animation, sound and damage against the attack interval.
 * Subclasses call the Melee or Shoot start and coroutine methods and may override Hurt, checking
 * the shared isDie, isStuned and isInAttackGap flags between waits. Damage lowers HP toward Die,
 * which then hands over to Vanish to destroy the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseDungeonMonster : MonoBehaviour 
{
	public int monsterID;
	public float aniHitPoint;
	public float fightDistance;
	public bool isBoss;

	protected double damage;
	protected double maxHP;
	protected double curHP;
	protected double atkCD;

	private bool isBossWarnPlayed;
	private bool isEnterAudioPlayed;
	private float stunTimeRemain;

	private GameObject ffx;
	private bool isVanish;
	
	protected GameObject princess;
	protected GameObject attackTarget;
	/// <summary>
	/// Heroes currently inside the trigger, keyed by slot: 0 for the lead hero, otherwise
	/// FollowHero.positionNum. A slot holds at most one hero.
	/// </summary>
	protected Dictionary<int, GameObject> attackTargetList = new Dictionary<int, GameObject>();
	protected bool isInitialized;
	protected bool isDie;
	protected bool isStuned;
	/// <summary>
	/// True only during the 0.1 s pause before each swing or shot; subclasses treat it as the
	/// window in which a skill may interrupt the attack.
	/// </summary>
	protected bool isInAttackGap;

	public Animation _animation;

	[SerializeField]
	private Transform  bloodPo;
	[SerializeField]
	private GameObject body;
	[SerializeField]
	private AudioSource atks;
	[SerializeField]
	private AudioSource enters;
	[SerializeField]
	private GameObject bloodBar;
	[SerializeField]
	private GameObject myTrigger;
	[SerializeField]
	private GameObject shadow;
	[SerializeField]
	private Material _myMaterial;

	protected GameObject bullet;
	protected Transform bulletT;
	protected AudioSource shoots;

	private void Awake()
	{
		Reset();
	}

	private void Start()
	{

	}

	public void Update()
	{
		// The princess reference is fetched once, on the first frame after the game starts. Every
		// later block in Update reads it, so none of them runs before then.
		if(!isInitialized && GameStateManager.gameStarted)
		{
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
		}

		// A dead monster's stun is cleared at once; otherwise the timer counts down and StunedEnd
		// then restores the normal tint.
		if(isInitialized && isStuned)
		{
			if(!isDie)
			{
				if(stunTimeRemain > 0)
				{
					stunTimeRemain -= Time.deltaTime;
				}
				else
				{
					StunedEnd();
				}
			}
			else
			{
				StunedEnd();
			}
		}

		if(isInitialized && !isVanish)
		{
			// Plays the entrance sound and shows the blood bar once, the first time the monster is
			// less than 14 units ahead of the princess on x.
			if(transform.position.x - princess.transform.position.x < 14) 
			{
				if(!isEnterAudioPlayed)
				{
					if(enters)
					{
						enters.Play();
					}
					isEnterAudioPlayed = true;
					ShowBloodBar();
				}
			}
		}

		if(isInitialized && !IsTargetLive(princess))
		{
			PlayAni("idle");
		}
		
		if(!isDie && isInitialized)
		{
			// A living monster that the princess has passed by more than 15 units on x is removed.
			if(princess.transform.position.x - transform.position.x > 15)
			{
				Vanish();
			}
		}
	}

	private void InitializeData()
	{
		if(GameStateManager.isTest)
		{
			// Test mode uses fixed stats instead of the monster table.
			maxHP = 480d;
			damage = 5d;
			atkCD = 1.2f;
		}
		else
		{
			DungeonMonsterInfo thismonster = DungeonMonsterManager.SharedInstance.GetMonsterInfoByID(monsterID);
			maxHP = (float)thismonster.HPBase;
			damage = (float)thismonster.DamageBase;
			atkCD = thismonster.AtkInterval;
		}

		bloodBar.GetComponent<MBloodBar> ().SetBlood (1f);

		// Scales the attack clip so it lasts exactly one attack interval: a 0.6 s clip with atkCD
		// 1.2 plays at speed 0.5.
		if(_animation.GetClip("atk1"))
		{
			_animation["atk1"].speed = _animation["atk1"].length / (float)atkCD;
		}
	}

	public void Reset()
	{
		// Stats are loaded first because curHP is set from maxHP further down.
		InitializeData();

		isStuned = false;
		stunTimeRemain = 0;
		
		isEnterAudioPlayed = false;
		isBossWarnPlayed = false;
		
		// Cleared so that Update fetches the princess again once the game has started.
		isInitialized = false;
		
		body.SetActive(true);
		shadow.SetActive(true);
		myTrigger.SetActive(true);

		NGUITools.SetActive(bloodBar, true);
		bloodBar.GetComponent<MBloodBar>().Ini();
		_myMaterial.SetColor("_TintColor",new Color(0.3203125f,0.11328125f,0.53515625f,0.5f));
		
		curHP = maxHP;
		isDie = false;
		isVanish = false;
		isInAttackGap = false;
		// Die switches this tag to Dead.
		gameObject.tag = "Alive";

		_animation.Play("idle");
		
		attackTargetList.Clear();
		attackTarget = null;

		if(ffx)
		{
			Destroy(ffx);
		}
	}

	protected void SetBulletInfo(GameObject bullet, Transform bulletT, AudioSource shoots)
	{
		this.bullet = bullet;
		this.bulletT = bulletT;
		this.shoots = shoots;
	}

	private void OnTriggerEnter(Collider other)
	{
		if(isDie)
		{
			return;
		}

		// A collider on layer 12 deals a flat 500 to a boss and 10000 to any other monster, before
		// Hurt applies monsterHurtRate. At a rate of 1, the 500 hit shows a damage label and the
		// 10000 hit does not.
		if(other.gameObject.layer == 12)
		{
			if(isBoss)
			{
				Hurt(500f);
			}
			else
			{
				Hurt(10000f);
			}
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if(other.gameObject.layer == 8)
		{
			// The lead hero is recognised by name and stored in slot 0, and followers use their
			// FollowHero position number. An occupied slot is left as it is, so a hero staying in
			// the trigger for many frames is listed only once.
			if(other.gameObject.name.Contains("Hero_0") && IsTargetLive(other.gameObject) && !attackTargetList.ContainsKey(0))
			{
				Debug.Log("hero detected");
				attackTargetList.Add(0, other.gameObject);
			}
			else if (!other.gameObject.name.Contains("Hero_0") && IsTargetLive(other.gameObject)) 
			{
				int posNum = other.gameObject.GetComponent<FollowHero>().positionNum;
				if(!attackTargetList.ContainsKey(posNum))
				{
					Debuger.Log("hero detected");
					attackTargetList.Add(posNum, other.gameObject);
				}
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if(other.gameObject.layer == 8)
		{
			if(other.gameObject.name.Contains("Hero_0"))
			{
				if(attackTargetList.ContainsKey(0))
				{
					attackTargetList.Remove(0);
				}
			}
			else
			{
				// Removal uses the same keys as OnTriggerStay, so a hero that leaves frees its
				// slot.
				int posNum = other.gameObject.GetComponent<FollowHero>().positionNum;
				if(attackTargetList.ContainsKey(posNum))
				{
					attackTargetList.Remove(posNum);
				}
			}
		}
	}

	protected void MeleeStartAttack()
	{
		if(isDie)
		{
			return;
		}

		Debuger.Log("Start attack hero");
		// The fight effect is spawned 0.2 s later by MeleeFightFx, which skips it if the monster
		// has died by then.
		Invoke("MeleeFightFx", 0.2f);
		MeleeFindAttackTarget();
	}

	protected void MeleeFindAttackTarget()
	{
		Debuger.Log("attackTargetNum=" + attackTargetList.Count);
		if(attackTargetList.Count > 0)
		{
			// With more than one melee hero, followers in slots 1 to 4 are preferred over the
			// lead, who is attacked when none of them is listed.
			if(GameHeroManager.meleeCount > 1)
			{
				for(int i = 1; i < 5; i++ )
				{
					if(attackTargetList.ContainsKey(i) && IsTargetLive(attackTargetList[i]))
					{
						attackTarget = attackTargetList[i];
						return;
					}
				}
			}
			if(attackTargetList.ContainsKey(0) && IsTargetLive(attackTargetList[0]))
			{
				attackTarget = attackTargetList[0];
				return;
			}

			// No live target clears the target and ends the attack.
			attackTarget = null;
			MeleeAttackEnd();
		}
	}

	protected IEnumerator MeleeAttack()
	{
		if(attackTarget && IsTargetLive(attackTarget))
		{
			transform.LookAt(attackTarget.transform);
		}

		// Runs until death or until the target is gone or no longer live. While stunned, or while
		// the princess is not live, each pass just waits one frame.
		while(!isDie && (attackTarget && IsTargetLive(attackTarget)))
		{
			if(isStuned)
			{
				yield return new WaitForSeconds(Time.deltaTime);
				continue;
			}
			else if(!IsTargetLive(princess))
			{
				yield return new WaitForSeconds(Time.deltaTime);
				continue;
			}

			float dis = Vector3.Distance(transform.position, attackTarget.transform.position);
			// Beyond fightDistance plus a 0.1 margin, the monster walks toward the target at 2
			// units per second instead of attacking.
			if(dis > fightDistance + 0.1f)
			{
				transform.LookAt(attackTarget.transform);
				transform.Translate(0,0,2f * Time.deltaTime);
				_animation.CrossFade("run");
				
				yield return new WaitForSeconds(Time.deltaTime);
				if(isDie)
				{
					continue;
				}
			}
			else
			{
				_animation["atk1"].time = 0;

				isInAttackGap = true;
				yield return new WaitForSeconds(0.1f);
				isInAttackGap = false;
				if(isDie)
				{
					continue;
				}
				
				_animation.Play("atk1");
				// One cycle is a 0.1 s gap plus atkCD split at aniHitPoint. With atkCD 1.2 and
				// aniHitPoint 0.5, the sound plays after 0.48 s, damage lands 0.12 s later, and
				// 0.6 s of recovery follows. Each wait is followed by an isDie check, so a dead
				// monster deals no further hits.
				yield return new WaitForSeconds((float)atkCD * aniHitPoint * 0.8f);
				if(isDie)
				{
					continue;
				}
				
				if(atks)
				{
					atks.Play();
				}
				yield return new WaitForSeconds((float)atkCD * aniHitPoint * 0.2f);
				if(isDie)
				{
					continue;
				}
				
				MeleeAttackEffect();
				yield return new WaitForSeconds((float)atkCD * (1f - aniHitPoint));
				if(isDie)
				{
					continue;
				}
			}
		}

		// If the monster is still alive when the loop ends, a new target is picked from the list;
		// the coroutine itself is not restarted here.
		if(!isDie)
		{
			MeleeFindAttackTarget();
		}
	}

	private void MeleeAttackEffect()
	{
		if(attackTarget)
		{
			// Damage reaches the target by message, so the target needs a HurtNoEffect method that
			// takes a float.
			attackTarget.SendMessage("HurtNoEffect" , (float)damage);
		}
	}

	private void MeleeAttackEnd()
	{
		if(!isDie)
		{
			Destroy(ffx);
		}
	}

	protected void ShootStartAttack()
	{
		Debuger.Log("Start attack hero");
		ShootFindAttackTarget();
	}

	protected void ShootFindAttackTarget()
	{
		Debuger.Log("attackTargetNum=" + attackTargetList.Count);
		if(attackTargetList.Count > 0)
		{
			// Scans slot keys from 4 down to 0, so the highest live slot is picked first.
			for(int i = 4; i >= 0; i-- )
			{
				if(attackTargetList.ContainsKey(i) && IsTargetLive(attackTargetList[i]))
				{
					attackTarget = attackTargetList[i];
					Debuger.Log("Shoot target = " + i);
					return;
				}
			}
		}
		
		attackTarget = null;
		ShootAttackEnd();
	}

	protected IEnumerator ShootAttack()
	{
		if(attackTarget && IsTargetLive(attackTarget))
		{
			transform.LookAt(attackTarget.transform);
		}
		
		while(!isDie && (attackTarget && IsTargetLive(attackTarget)))
		{
			if(isStuned || !IsTargetLive(princess))
			{
				yield return new WaitForSeconds(Time.deltaTime);
				continue;
			}
			
			_animation["atk1"].time = 0;
			
			isInAttackGap = true;
			yield return new WaitForSeconds(0.1f);
			isInAttackGap = false;
			// A stun during a wait skips the shot and goes back to the top of the loop, where the
			// stun is waited out.
			if(isDie || isStuned)
			{
				continue;
			}
			
			_animation.Play("atk1");
			yield return new WaitForSeconds(aniHitPoint * (float)atkCD);
			if(isDie || isStuned)
			{
				continue;
			}
			
			if(shoots)
			{
				shoots.Play();
			}
			
			Quaternion q = Quaternion.identity;
			q.eulerAngles = new Vector3(0,0,0);
			// The bullet spawns at the bullet point's x and y with z forced to 0, and is told its
			// target and damage by message.
			GameObject tmp = (GameObject)GameObject.Instantiate(bullet, new Vector3(bulletT.position.x , bulletT.position.y , 0), q);
			tmp.SetActive(true);
			tmp.SendMessage("StartMove" , attackTarget);
			tmp.SendMessage("SetDamage", damage);

			yield return new WaitForSeconds((float)atkCD * (1 - aniHitPoint));
			if(isDie)
			{
				continue;
			}
		}
		
		if(!isDie)
		{
			ShootFindAttackTarget();
		}
	}

	protected void ShootAttackEnd()
	{
		if(!isDie)
		{
			Destroy(ffx);
		}
	}

	protected virtual void Hurt(float d)
	{
		if(isDie)
		{
			return;
		}

		// Damage is scaled first, so the label, the HP loss and the death check all use the scaled
		// value.
		d *= GameStateManager.monsterHurtRate;

		curHP -= d;
		
		// Damage labels appear only for scaled hits below 2000.
		if(d < 2000f)
		{
			GameObject label = (GameObject)GameObject.Instantiate(GameFxManager.SharedInstance.GetGameFx("hurtLabel"), bloodPo.position + new Vector3(0 , -0.9f , 0) ,Quaternion.identity);
			label.SendMessage("SetL" , d);
		}
		
		// At zero HP or below the monster dies; otherwise the blood bar is redrawn.
		if(curHP <= 0)
		{
			if(!isDie)
			{
				Die();
			}
		}
		else 
		{
			RefreshBloodBar();
		}
	}

	public void Die() 
	{
		// Turning off the trigger stops further trigger hits, and the Dead tag replaces the Alive
		// tag set by Reset.
		myTrigger.SetActive(false);
		gameObject.tag = "Dead";
		isDie = true;
		shadow.SetActive(false);
		Destroy(ffx);
		bloodBar.GetComponent<MBloodBar> ().Reset ();
		NGUITools.SetActive (bloodBar, false);
		bloodBar.transform.parent = body.transform;
		GameMenuManager.SharedInstance.AddKillCount ();
		_animation.Play("die");

		// The monster slides 3.5 units along +x over 0.4 s and is destroyed 0.3 s after the death
		// clip ends.
		iTween.MoveTo (gameObject, transform.position + new Vector3(3.5f,0f,0f), 0.4f);

		Invoke("Vanish", _animation["die"].length + 0.3f);
	}

	public void Vanish()
	{
		isVanish = true;

		if(!isDie)
		{
			bloodBar.transform.parent = body.transform;
		}

		Destroy(gameObject);
	}

	public void Stuned(float t)
	{
		// Stopping the animation freezes the monster. The attack loops poll isStuned, and Update
		// counts stunTimeRemain down before calling StunedEnd.
		isStuned = true;
		_myMaterial.SetColor("_TintColor",new Color(0.85546875f,0.859375f,0.99609375f,0.5f));
		_animation.Stop();
		stunTimeRemain = t;
	}

	public void StunedEnd() 
	{
		_myMaterial.SetColor("_TintColor",new Color(0.3203125f,0.11328125f,0.53515625f,0.5f));
		isStuned = false;
	}

	private void MeleeFightFx()
	{
		if(isDie)
		{
			return;
		}

		// The effect is parented to the monster so it follows it. ffx holds only the latest
		// effect, which Reset, Die and the attack-end methods destroy.
		ffx = (GameObject)GameObject.Instantiate(GameFxManager.SharedInstance.GetGameFx("fightFx"), transform.position + new Vector3(0, 1, -0.6f) , Quaternion.identity);
		ffx.transform.parent = transform;
	}

	protected void ShowBloodBar()
	{
		bloodBar.GetComponent<MBloodBar>().StartAttack();
	}

	protected void PlayAni(string aniName)
	{
		if(isDie)
		{
			return;
		}

		_animation.Play(aniName);
	}
	
	protected bool IsTargetLive(GameObject tar)
	{
		// Bosses also treat targets tagged Invisible as valid.
		return tar != null && (tar.tag.Equals("Alive")|| (isBoss && tar.tag.Equals("Invisible")));
	}

	public void RefreshBloodBar()
	{
		// For example, 120 of 480 HP gives a fill of 0.25.
		bloodBar.GetComponent<MBloodBar>().SetBlood((float)(curHP / maxHP));
	}
}
