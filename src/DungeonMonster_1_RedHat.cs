/*
 * A monster that switches between melee and ranged attacks, throws a burst of apples as its main
 * skill, and caps every hit it takes. Each frame, Update decides which attack to start and uses
 * isStartAttack and isShooting so that each one starts only once. It fires the apple skill when
 * its cooldown is up during an attack gap. The skill stops the shooting coroutine, and
 * EndAppleAction picks a target and starts it again.
 */
using UnityEngine;
using System.Collections;

public class DungeonMonster_1_RedHat : BaseDungeonMonster
{
	private DungeonMonsterInfo thismonster;

	private bool isCastingSkill;
	private bool isStartAttack;
	private float appleCDTimer;
	
	private double maxHurtValue;
	private int appleCount;
	private double appleDamage;
	private double appleCD;
	
	[SerializeField] private GameObject Bullet;
	[SerializeField] private Transform BulletPosition;
	[SerializeField] private AudioSource ShootSound;

	[SerializeField] private GameObject appleFx;

	private bool isShooting;
	private float shootTime;

	private void Reset()
	{
		base.Reset();

		isCastingSkill = false;
		isStartAttack = false;
		appleCDTimer = 0;	
	}

	void Start () 
	{
		if(GameStateManager.isTest)
		{
			maxHurtValue = 2;
			appleCount = 5;
			appleDamage = 20;
			appleCD = 5;
		}
		else
		{
			thismonster = DungeonMonsterManager.SharedInstance.GetMonsterInfoByID(monsterID);
			maxHurtValue = thismonster.SecondSkill.SkillValue;
			appleCount = 5;
			appleCD = thismonster.MainSkill.SkillCD;
			appleDamage = thismonster.MainSkill.SkillValue;
		}

		SetBulletInfo(Bullet, BulletPosition, ShootSound);
	}

	private void Update()
	{
		base.Update();	

		if(!isInitialized)
		{
			return;
		}

		appleCDTimer += Time.deltaTime;

		// Starts once, when heroes are listed and the princess is within 2.5 units. Setting
		// isStartAttack also blocks the ranged branch below.
		if(!isDie && !isStartAttack && !isCastingSkill && attackTargetList.Count > 0 && Vector3.Distance(transform.position , princess.transform.position) <= 2.5f)
		{
			Debuger.Log("Start Melee --------------------");
			isShooting = false;
			isStartAttack = true;
			StopCoroutine("ShootAttack");
			MeleeStartAttack();
			StartCoroutine("ShootAttack");
		}

		// The ranged attack starts only when every current hero is in the target list.
		if(!isDie && !isStartAttack && !isCastingSkill && !isShooting && attackTargetList.Count > 0 && attackTargetList.Count == GameHeroManager.SharedInstance.curHeroCount)
		{
			Debuger.Log("Trigger Shoot Attack -------------------");
			isShooting = true;
			ShootStartAttack();
			StartCoroutine("ShootAttack");
		}

		// isInAttackGap is true only in the 0.1 s before each attack, so the skill always begins
		// between attacks.
		if(!isCastingSkill && appleCDTimer >= appleCD && isInAttackGap)
		{
			StartAppleAction();	//mainSkill
		}
	}

	protected override void Hurt(float d)
	{
		float realDamage = d;
		// The second skill's value caps each hit before the base scaling: with a cap of 2, a 500
		// hit becomes 2.
		if(realDamage > (float)maxHurtValue)
		{
			realDamage = (float)maxHurtValue;
		}
		base.Hurt(realDamage);
	}

	private void StartAppleAction()
	{
		StopCoroutine("ShootAttack");
		isCastingSkill = true;
		StartCoroutine("ThrowApple");
	}

	private IEnumerator ThrowApple()
	{
		PlayAni("cele");
		yield return new WaitForSeconds(0.2f);
		// The cooldown restarts 0.2 s into the cast, not at its end.
		appleCDTimer = 0f;
		for(int i = 0; i < appleCount; i++)
		{
			// Apples spawn at the monster's x and at the princess's height plus 1, one every 0.2
			// s, so five apples take 1 s.
			GameObject apple = (GameObject) GameObject.Instantiate(appleFx, new Vector3(transform.position.x, Princess.curY + 1, 0), Quaternion.identity);
			apple.SetActive(true);
			apple.SendMessage("StartMove", attackTarget);	
			apple.SendMessage("SetDamage", appleDamage);
			yield return new WaitForSeconds(0.2f);
		}
		EndAppleAction();
	}

	private void EndAppleAction()
	{
		StopCoroutine("ThrowApple");
		isCastingSkill = false;
		if(isShooting)
		{
			ShootStartAttack();
		}
		else
		{
			MeleeFindAttackTarget();
		}

		StartCoroutine("ShootAttack");
	}
}
