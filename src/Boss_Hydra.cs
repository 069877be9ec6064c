/*
 * Drives a boss that starts melee once every current hero is in its target list, casts an area
 * skill that hits every live target after enough melee, and at monster level 60 or higher gains a
 * damage buff while its HP stays above the HPtoTriggerSkill fraction of max. Each frame Update
 * clears per-spawn state when isReset is raised, runs base.Update, then handles the buff, skill
 * start, melee start and stun interruption in that order. The skill runs as the BossSkillAttack
 * coroutine, SkillEffect zeroes MeleeAttackCount to restart the melee cycle, and SkillEnd hands
 * control back to melee targeting.
 */
using UnityEngine;
using System.Collections;

////////////////////////Boss Controler////////////////
public class Boss_Hydra : BaseMonster
{
    //***********Logic part end****************//
    public int skilldamage;
    public GameObject acid;
    public GameObject acidground;
    public AudioSource skills;
    public GameObject BossBuffFX;
   
    /// <summary>
    /// Set when melee begins; the skill check requires it, so no skill can fire before the first
    /// melee start.
    /// </summary>
    private bool isStartAttack = false;

    /// <summary>
    /// True from skill start until SkillEnd, so a second skill cannot start while one is running.
    /// </summary>
    private bool isCastingSkill = false;
    public int howMuchMeleeBetweenSkill = 3;

    /// <summary>
    /// Lets the death cleanup in Update run only once per life; the isReset branch sets it again.
    /// </summary>
    private bool dieflag=true;

    public void Start()
    {
        base.Start();
        // At speed 0.8 the clip plays in length × 1.25 seconds, which matches the total wait in
        // BossSkillAttack.
        _animation["skill"].speed = 0.8f;
        isOverPower = false;
        BossBuffFX.SetActive(false);
        MeleeAttackCount = initialMeleeCount;
    }

    /// <summary>
    /// With howMuchMeleeBetweenSkill at 3, the first skill needs MeleeAttackCount raised from 1 to
    /// 4, which is three raises. After each skill SkillEffect sets it to 0, so later skills need
    /// four.
    /// </summary>
    private int initialMeleeCount = 1;

    /// <summary>
    /// Start and Reset both set it false so Update can apply the buff. It records whether damage is
    /// currently multiplied by MonsterSkillValue, which keeps each multiply paired with exactly one
    /// divide.
    /// </summary>
    private bool isOverPower = true;

    void Update()
    {
        if (isReset)
        {
            isReset = false;
            isStartAttack = false;
            isCastingSkill = false;
            MeleeAttackCount = initialMeleeCount;
            // Skill damage is 80% of damage, truncated to an int: damage 55 gives 44. GetOverPower
            // and OverPowerFade replace it with the full damage.
            skilldamage = (int)(damage * 0.8f);
            dieflag = true;
        }

        base.Update();

        if (!isInitialized)
        {
            return;
        }
        // Combat logic stops once the boss is dead. The else branch then hides the effects on the
        // first dead frame only.
        if (GameStateManager.gameStarted && !isDie)
        {
            //OverPower
            if (curHP > maxHP * HPtoTriggerSkill && !isOverPower && GameStateManager.monsterLevel >= 60)
            {
                // Example with HPtoTriggerSkill 0.5 and maxHP 1000: above 500 HP the buff applies,
                // and at 500 or less it fades. Flipping the flag right after each call limits each
                // transition to a single call.
                GetOverPower();
                isOverPower = true;
            }
            if (curHP <= maxHP * HPtoTriggerSkill && isOverPower)
            {
                OverPowerFade();
                isOverPower = false;
            }

            //Skill
            if(isStartAttack && MeleeAttackCount > howMuchMeleeBetweenSkill && !isCastingSkill && !isStuned)
            {
               isCastingSkill = true;
               StartSkill();
            }

            // Melee starts only when the list is non-empty and its size equals curHeroCount, so
            // the boss waits until every current hero is in it.
            if (!isStartAttack && attackTargetList.Count > 0 && attackTargetList.Count == GameHeroManager.SharedInstance.curHeroCount)
            {
                isStartAttack = true;
                MeleeStartAttack();
            }

            // A stun in mid-skill cancels the coroutine through SkillEnd, which also sends the
            // boss back to melee targeting.
            if (isStuned && isCastingSkill)
            {
                SkillEnd();
            }
        }
        else if (isDie && dieflag)
        {
            dieflag = false;
            // Clears the acid and buff effects, including any acid that SkillFxEnd leaves visible
            // because it returns early once the boss is dead.
            VanishSkillFx();
        }
    }

    /// <summary>
    /// The pool calls this on each spawn, so a reused boss gets the same cleanup as a new one.
    /// </summary>
    void OnSpawned(PathologicalGames.SpawnPool pool)
    {
        Reset();
    }

    void Reset()
    {
        base.Reset();

        isStartAttack = false;
        MeleeAttackCount = initialMeleeCount;
        acid.SetActive(false);
        acidground.SetActive(false);

        isOverPower = false;
        isCastingSkill = false;
        BossBuffFX.SetActive(false);

    }

    private void StartSkill()
    {
        // Stopping by name affects only coroutines started by name. BossSkillAttack is started
        // with a string so SkillEnd can stop it the same way.
        StopCoroutine("MeleeAttack");
        StartCoroutine("BossSkillAttack");
    }

    /// <summary>
    /// Timeline: the skill clip starts, audio plays at 0.6 s, damage and acid come at 0.7 s, and
    /// SkillEnd runs at length × 1.25 s; a 2 s clip ends the skill at 2.5 s. The isDie check after
    /// each wait keeps a dead boss from dealing damage or going back to melee.
    /// </summary>
    IEnumerator BossSkillAttack()
    {
        PlayAni("skill");
        yield return new WaitForSeconds(0.6f);

        if (isDie)
        {
            yield break;
        }
        PlaySkillAudio();

        yield return new WaitForSeconds(0.1f);
        if (isDie)
        {
            yield break;
        }
        
        SkillEffect();

        yield return new WaitForSeconds(_animation["skill"].length * 1.25f - 0.7f);
        if (isDie)
        {
            yield break;
        }
        SkillEnd();
    } 


    private void GetOverPower()
    {
        // Example with damage 100 and MonsterSkillValue 1.5: damage becomes 150 and skilldamage
        // 150. OverPowerFade then divides damage back to 100.
        damage *= MonsterSkillValue;
        skilldamage = (int)(damage * 1.0f);
        BossBuffFX.SetActive(true);
    }


    private void OverPowerFade()
    {
        damage /= MonsterSkillValue;
        skilldamage = (int)(damage * 1.0f);
        BossBuffFX.SetActive(false);
    }

    private void SkillEffect()
    {
        if (isDie)
        {
            return;
        }
        acid.SetActive(true);
        acidground.SetActive(true);
        // The acid visuals stay for 1.3 s. If the boss dies first, SkillFxEnd skips them and
        // VanishSkillFx clears them instead.
        Invoke("SkillFxEnd", 1.3f);
        for (int i = 0; i < attackTargetList.Count; i++)
        {
            // Skips destroyed entries and targets not tagged Alive. Each remaining target takes
            // the same skilldamage.
            if (attackTargetList[i] && attackTargetList[i].tag.Equals("Alive"))
                attackTargetList[i].SendMessage("HurtNoEffect", (float)skilldamage);
        }
        // Restarts the melee count, so the next skill has to wait for a full cycle.
        MeleeAttackCount = 0;
    }


    private void SkillEnd()
    {
        if (isDie)
        {
            return;
        }

        // On the stun path from Update, this stops the coroutine before its remaining steps run.
        StopCoroutine("BossSkillAttack");
        isCastingSkill = false;
        // Clearing isCastingSkill first lets the skill check in Update fire again once the count
        // climbs back.
        MeleeFindAttackTarget();
    }

    private void PlaySkillAudio()
    {
        skills.Play();
    }


    private void SkillFxEnd()
    {
        if (isDie)
        {
            return;
        }
        acid.SetActive(false);
        acidground.SetActive(false);
    }

    private void VanishSkillFx()
    {
        acid.SetActive(false);
        acidground.SetActive(false);
        BossBuffFX.SetActive(false);
    }
}
