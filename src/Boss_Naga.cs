/*
 * Drives a boss that starts melee once all current heroes are in its target list, casts a wave
 * skill that hits every live target after enough melee, and at monster level 60 or higher
 * regenerates HP once per second while at or below the HPtoTriggerSkill fraction of max. Update
 * clears per-spawn state when isReset is raised, runs base.Update, then handles regeneration,
 * skill start, melee start and stun interruption in that order. BossSkillAttack runs the skill on
 * a fixed timeline, and SkillEnd hides the wave and returns control to melee targeting.
 */
using UnityEngine;
using System.Collections;

////////////////////////Boss Controler////////////////
public class Boss_Naga : BaseMonster
{
    //***********Logic part end****************//
    public int skilldamage;
    public GameObject wave;
    public AudioSource skills;
    /// <summary>
    /// True while regenerating; BossBuffFX is shown for as long as it is set.
    /// </summary>
    private bool isRecovering;

    /// <summary>
    /// Seconds since the last heal tick; reaching 1 heals and starts the count again.
    /// </summary>
    private float recoveringIntervalCounter;
    private bool isStartAttack = false;

    public GameObject BossBuffFX;

    private bool isCastingSkill = false;
    public int howMuchMeleeBetweenSkill = 3;

    /// <summary>
    /// Lets the death cleanup in Update run once per life; the isReset branch sets it again.
    /// </summary>
    private bool dieflag = true;

    public void Start()
    {
        base.Start();
        isRecovering = false;
        BossBuffFX.SetActive(false);
        MeleeAttackCount = initialMeleeCount;
    }


    /// <summary>
    /// With howMuchMeleeBetweenSkill at 3, the first skill fires when MeleeAttackCount goes from 2
    /// to 4, which is two raises. Later skills start from 0 and need four.
    /// </summary>
    private int initialMeleeCount = 2;

    void Update()
    {
        if (isReset)
        {
            isReset = false;
            isStartAttack = false;
            isCastingSkill = false;
            MeleeAttackCount = initialMeleeCount;
            // Skill damage is set only here, as 80% of damage truncated, so each reset refreshes
            // it from the current damage.
            skilldamage = (int)(damage * 0.8f);
            dieflag = true;

        }

        base.Update();

        if (!isInitialized)
        {
            return;
        }
        if (GameStateManager.gameStarted && !isDie)
        {
            //Recover
            if (curHP <= maxHP * HPtoTriggerSkill && !isRecovering && GameStateManager.monsterLevel >= 60)
            {
                isRecovering = true;
                BossBuffFX.SetActive(true);
                recoveringIntervalCounter = 0;
            }

            if (curHP > maxHP * HPtoTriggerSkill && isRecovering)
            {
                isRecovering = false;
                BossBuffFX.SetActive(false);
            }

            if (isRecovering)
            {
                recoveringIntervalCounter += Time.deltaTime;
                // With MonsterSkillValue 0.05 and maxHP 2000, each tick adds 100 HP. The counter
                // is set back to 0 instead of reduced by 1, so the last frame's overshoot is
                // dropped.
                if (recoveringIntervalCounter >= 1)
                {
                    Recover();
                    recoveringIntervalCounter = 0;
                }
            }

            //Skill
            if (isStartAttack && MeleeAttackCount > howMuchMeleeBetweenSkill && !isCastingSkill && !isStuned)
            {
                // Set before the coroutine starts, so the next frame cannot start a second skill.
                isCastingSkill = true;
                StartSkill();
            }

            // Melee waits until the list is non-empty and holds as many entries as curHeroCount.
            if (!isStartAttack && attackTargetList.Count > 0 && attackTargetList.Count == GameHeroManager.SharedInstance.curHeroCount)
            {
                isStartAttack = true;
                MeleeStartAttack();
            }

            // A stun in mid-skill ends it early through SkillEnd, which also hides the wave.
            if (isStuned && isCastingSkill)
            {
                SkillEnd();
            }
        }
        else if (isDie && dieflag)
        {
            dieflag = false;
            VanishSkillFx();
        }



    }

    /// <summary>
    /// Pool spawn hook; it runs the same Reset so a reused boss starts clean.
    /// </summary>
    void OnSpawned(PathologicalGames.SpawnPool pool)
    {
        Reset();
    }

    void Reset()
    {
        base.Reset();

        isStartAttack = false;
        wave.SetActive(false);

        isRecovering = false;
        recoveringIntervalCounter = 0;
        BossBuffFX.SetActive(false);

        isCastingSkill = false;

        MeleeAttackCount = initialMeleeCount;
    }

    private void StartSkill()
    {
        StopCoroutine("MeleeAttack");
        StartCoroutine("BossSkillAttack");
    }

    /// <summary>
    /// Timeline: the clip starts, audio plays at 0.1 s, the wave shows at 0.15 s, damage lands at
    /// 0.3 s, and SkillEnd runs after 0.3 + (length − 0.3), which is the clip length. Each wait is
    /// followed by an isDie check, so a dead boss stops partway.
    /// </summary>
    IEnumerator BossSkillAttack()
    {
        PlayAni("skill");
        yield return new WaitForSeconds(0.1f);
        if (isDie)
        {
            yield break;
        }
        PlaySkillAudio();

        yield return new WaitForSeconds(0.05f);
        if (isDie)
        {
            yield break;
        }
        Startwave();
        yield return new WaitForSeconds(0.15f);
        if (isDie)
        {
            yield break;
        }
        SkillEffect();
        yield return new WaitForSeconds(_animation["skill"].length-0.3f);

        if (isDie)
        {
            yield break;
        }

        SkillEnd();
    }



    private void Recover()
    {
        // Adds a fixed share of max HP per tick, then redraws the blood bar from the new value.
        curHP += maxHP * MonsterSkillValue;
        RefreshBloodBar();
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
        // The wave has no timed hide, so it is cleared here, on both normal completion and stun
        // interruption.
        wave.SetActive(false);
        StopCoroutine("BossSkillAttack");
        isCastingSkill = false;
        MeleeFindAttackTarget();
    }

    private void PlaySkillAudio()
    {
        skills.Play();
    }

    private void Startwave()
    {
        if (isDie)
        {
            return;
        }
        // Skipped when dead, so no wave appears after death.
        wave.SetActive(true);
    }

    private void VanishSkillFx()
    {
        wave.SetActive(false);
        BossBuffFX.SetActive(false);
    }
}
