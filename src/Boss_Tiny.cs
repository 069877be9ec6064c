/*
 * Drives a boss that starts melee once every current hero is in its target list, casts a shockwave
 * skill that hits every live target after enough melee, and at monster level 60 or higher becomes
 * enraged at or below the HPtoTriggerSkill fraction of max, attacking and casting faster. Update
 * clears per-spawn state when isReset is raised, runs base.Update, then handles rage, skill start,
 * melee start and stun interruption. Every wait in BossSkillAttack is divided by the skill clip's
 * speed, so the whole skill speeds up together with the rage.
 */
using UnityEngine;
using System.Collections;

////////////////////////Boss Controler////////////////
public class Boss_Tiny : BaseMonster
{
    //***********Logic part end****************//
    public int skilldamage;
    public GameObject shock;
    public GameObject lfx;
    public GameObject rfx;
    public AudioSource skills;
    public GameObject BossBuffFX;
    /// <summary>
    /// No branch clears this during play; only Reset sets it back to false.
    /// </summary>
    private bool isEnraged;

    private bool isStartAttack = false;
    private bool isCastingSkill = false;
    /// <summary>
    /// A skill needs MeleeAttackCount above 4, so from the initial 3 it takes two raises, and from
    /// the 0 left by SkillEffect it takes five.
    /// </summary>
    public int howMuchMeleeBetweenSkill = 4;
    private bool dieflag = true;

    public void Start()
    {
        base.Start();

        // Rage raises this speed. Start and Reset both put it back to 1, so BossSkillAttack runs
        // unscaled until rage.
        _animation["skill"].speed = 1.0f;
        // 80% of damage, truncated to an int; the isReset branch recomputes it.
        skilldamage =(int)(damage * 0.8f);
        isEnraged = false;
        MeleeAttackCount = initialMeleeCount;
        BossBuffFX.SetActive(false);
        
    }

    private int initialMeleeCount = 3;

    void Update()
    {
        if (isReset)
        {
            isReset = false;
            isStartAttack = false;
            isCastingSkill = false;
            dieflag = true;
            MeleeAttackCount = initialMeleeCount;
            skilldamage = (int)(damage * 0.8f);
        }

        base.Update();

        if (!isInitialized)
        {
            return;
        }
        if (GameStateManager.gameStarted && !isDie)
        {
            //Rage
            if (curHP <= maxHP * HPtoTriggerSkill && !isEnraged && GameStateManager.monsterLevel >= 60)
            {
                // Runs once per life, because GetEnraged sets isEnraged and nothing in Update
                // clears it.
                GetEnraged();
            }

            //Skill
            if (isStartAttack && MeleeAttackCount > howMuchMeleeBetweenSkill && !isCastingSkill && !isStuned)
            {
                // Set before the coroutine starts, so later frames cannot start a second skill.
                isCastingSkill = true;
                StartSkill();
            }

            // Melee waits until every current hero, counted by curHeroCount, is in the list.
            if (!isStartAttack && attackTargetList.Count > 0 && attackTargetList.Count == GameHeroManager.SharedInstance.curHeroCount)
            {
                isStartAttack = true;
                MeleeStartAttack();
            }

            if (isStuned && isCastingSkill)
            {
                // A stun in mid-skill stops the coroutine and clears the hand effects through
                // SkillEnd.
                SkillEnd();
            }
        }
        else if (isDie && dieflag)
        {
            dieflag = false;
            VanishSkillFx();
        }
    }

    void OnSpawned(PathologicalGames.SpawnPool pool)
    {
        Reset();
    }

    void Reset()
    {
        base.Reset();

        isStartAttack = false;
        shock.SetActive(false);
        lfx.SetActive(false);
        rfx.SetActive(false);
        isCastingSkill = false;

        MeleeAttackCount = initialMeleeCount;

        isEnraged = false;
        _animation["skill"].speed = 1.0f;
        BossBuffFX.SetActive(false);

    }

    private void StartSkill()
    {
        StopCoroutine("MeleeAttack");
        StartCoroutine("BossSkillAttack");
    }

    /// <summary>
    /// The waits add up to (1 + 0.05 + 0.15 + length − 1.2) / speed = length / speed, the clip's
    /// play time. Example: a 2 s clip at speed 1.25 shows the shock at 1.05 / 1.25 = 0.84 s, deals
    /// damage at 0.96 s and ends at 1.6 s. The hand effects lfx and rfx show at once.
    /// </summary>
    IEnumerator BossSkillAttack()
    {
        PlayAni("skill");
        lfx.SetActive(true);
        rfx.SetActive(true);
        yield return new WaitForSeconds(1/_animation["skill"].speed);

        if (isDie)
        {
            yield break;
        }
        PlaySkillAudio();
        yield return new WaitForSeconds(0.05f/_animation["skill"].speed);

        if (isDie)
        {
            yield break;
        }
        Startshock();
        yield return new WaitForSeconds(0.15f/_animation["skill"].speed);

        if (isDie)
        {
            yield break;
        }
        SkillEffect();
        yield return new WaitForSeconds((_animation["skill"].length-1.2f)/_animation["skill"].speed);

        if (isDie)
        {
            yield break;
        }
        SkillEnd();
    }


    private void GetEnraged()
    {
        BossBuffFX.SetActive(true);
        isEnraged = true;
        // Example with MonsterSkillValue 0.2: atkCD 2 becomes 1.6, the skill speed becomes 1.25,
        // and a 1 s atk1 clip gets speed 0.625 so one swing fills one cooldown. MonsterSkillValue
        // must stay below 1 to keep these positive and finite.
        atkCD *= (1 - MonsterSkillValue);
        _animation["skill"].speed = 1 / (1 - MonsterSkillValue);
        _animation["atk1"].speed = _animation["atk1"].length / (float)atkCD;
    }

    private void SkillEffect()
    {
        if (isDie)
        {
            return;
        }
        for (int i = 0; i < attackTargetList.Count; i++)
        {
            if (attackTargetList[i] && attackTargetList[i].tag.Equals("Alive"))
                attackTargetList[i].SendMessage("HurtNoEffect", (float)skilldamage);
        }
        // Resetting the count makes the next skill wait a full melee cycle.
        MeleeAttackCount = 0;
    }

    private void SkillEnd()
    {
        if (isDie)
        {
            return;
        }
        // The hand effects are cleared here as well, because a stun can end the skill before
        // SkillFxEnd's timer runs.
        lfx.SetActive(false);
        rfx.SetActive(false);
        StopCoroutine("BossSkillAttack");
        isCastingSkill = false;
        MeleeFindAttackTarget();
    }

    private void Startshock()
    {
        if (isDie)
        {
            return;
        }
        // Shows the shock, shakes the camera, and schedules SkillFxEnd 0.95 s later to clear the
        // shock and hand effects.
        shock.SetActive(true);
        GameMainCamera.SharedInstance.ShakeCamera(0.5f);
        Invoke("SkillFxEnd", 0.95f);
    }

    private void PlaySkillAudio()
    {
        skills.Play();
    }


    /// <summary>
    /// Returns early if dead; VanishSkillFx then clears these effects from Update.
    /// </summary>
    private void SkillFxEnd()
    {
        if (isDie)
        {
            return;
        }
        lfx.SetActive(false);
        rfx.SetActive(false);
        shock.SetActive(false);
    }

    private void VanishSkillFx()
    {
        lfx.SetActive(false);
        rfx.SetActive(false);
        shock.SetActive(false);
        BossBuffFX.SetActive(false);
       
    }
}
