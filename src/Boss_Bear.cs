/*
 * Extends BaseMonster into a boss that engages only once every current hero is in its trigger,
 * then alternates melee swings with an area skill. BaseMonster.MeleeAttack counts swings. Once the
 * count passes howMuchMeleeBetweenSkill, Update stops the melee coroutine and runs
 * BossSkillAttack, which damages live targets and resets the count before melee resumes. Below an
 * HP threshold, at monster level 60 or more, the boss gains damage blocking.
 */
using UnityEngine;
using System.Collections;

public class Boss_Bear : BaseMonster
{
    public int skilldamage;
    public GameObject shock;
    public AudioSource skills;
    public GameObject BossBuffFX;

    bool isEnraged;
    bool isStartAttack;
    public int howMuchMeleeBetweenSkill = 3;
    bool isCastingSkill;

	bool dieflag=true;

    /// <summary>
    /// The first skill comes after two swings (the count goes 2, 3, 4, and 4 &gt; 3). Later skills
    /// come after four swings, because SkillEffect resets the count to 0.
    /// </summary>
    int initialMeleeCount = 2;


    /// <summary>
    /// base.Start calls BaseMonster.Reset, not the hiding Reset below, so the boss fields are set
    /// here.
    /// </summary>
    public new void Start()
    {
        base.Start();
        isEnraged = false;
        BossBuffFX.SetActive(false);


		MeleeAttackCount = initialMeleeCount;

    }






    void Update()
    {
        // Rebuilds per-spawn boss state after any BaseMonster.Reset; skilldamage is 80% of current
        // damage, truncated to an int.
        if (isReset)
        {
            isReset = false;
            isStartAttack = false;
            isCastingSkill = false;

            MeleeAttackCount = initialMeleeCount;
            skilldamage = (int)(damage * 0.8f);

			dieflag=true;
        }


        base.Update();


        if (!isInitialized)
        {

            return;
        }

        if (GameStateManager.gameStarted && !isDie)
        {



            if (curHP <= (maxHP * HPtoTriggerSkill)  && !isEnraged&&GameStateManager.monsterLevel>=60)
            {
                GetEnraged();
            }

            if (isStartAttack && MeleeAttackCount > howMuchMeleeBetweenSkill && !isCastingSkill && !isStuned )
            {
                isCastingSkill = true;
                StartSkill();
            }

            // Engages only when the number of heroes in range equals the current hero count.
            if (!isStartAttack && attackTargetList.Count > 0 && attackTargetList.Count == GameHeroManager.SharedInstance.curHeroCount)
            {
                isStartAttack = true;
                base.MeleeStartAttack();
            }



            // A stun during a cast cuts the skill short.
            if (isStuned && isCastingSkill)
            {
                SkillEnd();
            }
        }
        else if (isDie&&dieflag)
        {
			// Hides skill effects once, on the first frame after death.
			dieflag=false;
            VanishSkillFx();
        }
    }


    void OnSpawned(PathologicalGames.SpawnPool pool)
    {
        Reset();
    }

    new void Reset()
    {
        base.Reset();



        isStartAttack = false;

        shock.SetActive(false);

        isEnraged = false;

        isCastingSkill = false;

		MeleeAttackCount = initialMeleeCount;

        SetDamageBlocked(false);

    }



    void StartSkill()
    {
        StopCoroutine("MeleeAttack");

        StartCoroutine("BossSkillAttack");
    }

    /// <summary>
    /// Wave and sound come at 0.1 s, damage at 0.3 s and the camera shake at 0.5 s; the skill ends
    /// at the clip length plus 0.1 s. Each step stops if the boss has died.
    /// </summary>
    IEnumerator BossSkillAttack()
    {
        PlayAni("skill");
        yield return new WaitForSeconds(0.1f);
        if (isDie)
        {
            yield break;
        }
        Startwave();

        PlaySkillAudio();
        yield return new WaitForSeconds(0.2f);
        if (isDie)
        {
            yield break;
        }

        SkillEffect();
        yield return new WaitForSeconds(0.2f);
        if (isDie)
        {
            yield break;
        }

        ShakeScreen();

        yield return new WaitForSeconds(_animation["skill"].length - 0.4f);
        if (isDie)
        {
            yield break;
        }



        SkillEnd();
    }

    void GetEnraged()
    {
        SetDamageBlocked(true);
        BossBuffFX.SetActive(true);
    }


    void SkillEffect()
    {
        if (isDie)
        {
            return;
        }

        for (int i = 0; i < attackTargetList.Count; i++)
        {
            if (attackTargetList.ContainsKey(i) && attackTargetList[i] && attackTargetList[i].tag.Equals("Alive"))
            {
                attackTargetList[i].SendMessage("HurtNoEffect", (float)skilldamage);
            }
        }

		// Resetting the count restarts the wait before the next skill.
		MeleeAttackCount = 0;
    }

    void SkillEnd()
    {
        if (isDie)
        {
            return;
        }
        StopCoroutine("BossSkillAttack");


        isCastingSkill = false;


        // Resumes melee through target selection, which restarts the MeleeAttack coroutine.
        MeleeFindAttackTarget();
    }

    void SkillFxEnd()
    {
        if (isDie)
        {
            return;
        }
        shock.SetActive(false);
    }



    void PlaySkillAudio()
    {
        skills.Play();
    }



    void VanishSkillFx()
    {
        shock.SetActive(false);
        BossBuffFX.SetActive(false);
    }


    #region new skill shake
    void Startwave()
    {
        if (isDie)
        {
            return;
        }
        shock.SetActive(true);


        // The shock effect hides itself 1.9 s later, unless the boss has died.
        Invoke("SkillFxEnd", 1.9f);
    }

    void ShakeScreen()
    {
        if (isDie)
        {
            return;
        }
        GameMainCamera.SharedInstance.ShakeCamera(0.3f);
    }
    #endregion

}
