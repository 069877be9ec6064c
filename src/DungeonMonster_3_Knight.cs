/*
 * A melee monster with a timed damage block and a stun skill. Update advances both timers, starts
 * the melee loop once every hero is listed, turns the block on and off in a cycle, and starts the
 * stun during an attack gap. The stun stops the melee coroutine, and EndStunAction retargets and
 * restarts it. That happens either after the cast or early, if the knight is stunned itself.
 */
using UnityEngine;
using System.Collections;

public class DungeonMonster_3_Knight : BaseDungeonMonster 
{
	private DungeonMonsterInfo thismonster;
	
	private bool isDamageBlockOpen;
	private bool isCastingSkill;
	private bool isStartAttack;
	
	private float DamageBlockTimer;
	private float StunCDTimer;
	
	private double BlockValue;
	private double BlockCD;
	private double BlockLast;
	
	private double StunLast;
	private double StunCD;

	private void Reset()
	{
		base.Reset();

		isStartAttack = false;
		isDamageBlockOpen = false;
		isCastingSkill = false;
		DamageBlockTimer = 0;
		StunCDTimer = 0;
	}

	void Start () 
	{
		if(GameStateManager.isTest)
		{
			BlockValue = 30;
			BlockCD = 10;
			BlockLast = 5;
			StunLast = 1;
			StunCD = 5;
		}
		else
		{
			thismonster = DungeonMonsterManager.SharedInstance.GetMonsterInfoByID(monsterID);
			BlockValue = thismonster.SecondSkill.SkillValue;
			BlockCD = thismonster.SecondSkill.SkillCD;
			BlockLast = thismonster.SecondSkill.SkillLastTime;
			StunLast = thismonster.MainSkill.SkillLastTime;
			StunCD = thismonster.MainSkill.SkillCD;
		}
	}
	
	private void Update()
	{
		base.Update();	
		
		if(!isInitialized)
		{
			return;
		}
		
		DamageBlockTimer += Time.deltaTime;
		StunCDTimer += Time.deltaTime;

		if(!isStartAttack && attackTargetList.Count > 0 && attackTargetList.Count == GameHeroManager.SharedInstance.curHeroCount)
		{
			isStartAttack = true;
			MeleeStartAttack();
			StartCoroutine("MeleeAttack");
		}
		
		// The timer resets when the block opens and keeps running after it closes. With the test
		// values (CD 10, last 5), the block opens 10 s after init, stays open 5 s, then stays
		// closed 5 s before opening again.
		if(!isDamageBlockOpen && DamageBlockTimer >= BlockCD)
		{
			DamageBlockTimer = 0;
			isDamageBlockOpen = true;
		}
		
		if(isDamageBlockOpen && DamageBlockTimer >= BlockLast)
		{
			isDamageBlockOpen = false;
		}
		
		if(!isCastingSkill && StunCDTimer >= StunCD && isInAttackGap)
		{
			StartStunAction();	//mainSkill
		}

		if(isStuned && isCastingSkill)
		{
			EndStunAction();	//mainSkill
		}
	}

	protected override void Hurt(float d)
	{
		float realDamage = d;
		if(isDamageBlockOpen)
		{
			// While blocking, BlockValue is subtracted and a negative result becomes 1. With a
			// block of 30, a 20 hit deals 1, a 50 hit deals 20, and a hit of exactly 30 deals 0.
			realDamage = d - (float)BlockValue;
			if(realDamage < 0)
			{
				realDamage = 1 ;
			}
		}
		
		base.Hurt(realDamage);
	}
	
	private void StartStunAction()
	{
		StopCoroutine("MeleeAttack");
		isCastingSkill = true;
		StartCoroutine("CastStun");
	}

	private IEnumerator CastStun()
	{
		PlayAni("skill");
		yield return new WaitForSeconds(0.2f);
		// The stun reaches the current target by message 0.2 s into the skill clip, and the
		// cooldown restarts at that point.
		attackTarget.SendMessage("GetStuned", (float)StunLast);
		StunCDTimer = 0;
		// The cast ends 0.1 s before the skill clip finishes.
		yield return new WaitForSeconds(_animation["skill"].length - 0.1f);
		EndStunAction();
	}
	
	private void EndStunAction()
	{
		StopCoroutine("CastStun");
		isCastingSkill = false;	
		MeleeFindAttackTarget();
		StartCoroutine("MeleeAttack");
	}
}
