/*
 * Drives one monster from spawn to removal. Stats come from the monster table, or from fixed
 * values in test mode. Once the game starts, Update fetches the princess, plays a warning and an
 * entry cue as she nears, and removes the monster once she has passed it. Heroes inside its
 * trigger are stored by slot in attackTargetList. The melee or shoot start method picks one of
 * them; for melee, a coroutine walks up and strikes on a timed cycle, then picks again when its
 * target stops being alive. Hurt lowers HP and calls Die, which grants rewards and schedules
 * Vanish.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BaseMonster : MonoBehaviour
{
    public bool isBoss;
    /// <summary>
    /// Fraction of atkCD, counted from the start of a melee swing, at which damage lands;
    /// MeleeAttack splits its waits around it.
    /// </summary>
    public float aniHitPoint;
    public int monsterID;
    public BelongedScene belongedScene;
    public float fightDistance;
    /// <summary>
    /// Seconds between Die and the Vanish call it schedules.
    /// </summary>
    public float dielast;
    /// <summary>
    /// Pool that Vanish despawns into in endless mode; Start sets it from belongedScene, and it
    /// stays unset if none of the cases match.
    /// </summary>
    string poolName;
    public float damage;
    public float maxHP;
    public float curHP;
    double atkanispeed = 1f;
    public float HPtoTriggerSkill;
    public float MonsterSkillValue;
    float exp;
    float score;
    public double atkCD;
    double treasureRate;
    public bool isInitialized;
    bool isBossWarnPlayed;
    bool isEnterAudioPlayed;
    bool isDamageBlocked;
    /// <summary>
    /// Heroes currently inside the trigger, keyed by slot: 0 for an object whose name contains
    /// Hero_0, otherwise that hero's FollowHero.positionNum. Each slot holds at most one object.
    /// </summary>
    public Dictionary<int, GameObject> attackTargetList = new Dictionary<int, GameObject>();

    /// <summary>
    /// Set true at the end of every Reset; Boss_Bear clears it in its Update to rebuild its own
    /// per-spawn state.
    /// </summary>
    public bool isReset;

    public Animation _animation;
    [SerializeField]
    GameObject body;
    [SerializeField]
    AudioSource atks;
    [SerializeField]
    AudioSource enters;
    [SerializeField]
    GameObject bloodBar;
    [SerializeField]
    GameObject myTrigger;
    [SerializeField]
    Transform stunedFxPosition;
    public Transform bloodPo;
    [SerializeField]
    Material _myMaterial;
    [SerializeField]
    GameObject shadow;
    GameObject stunedFx;
    /// <summary>
    /// Fight effect made by MeleeFightFx and parented to the monster; Reset, Die, Vanish and the
    /// attack-end methods destroy it.
    /// </summary>
    GameObject ffx;

    public GameObject princess;
    public GameObject attackTarget;

    public bool isDie;
    public bool isStuned;

    public int MeleeAttackCount;
    bool isVanish;

    /// <summary>
    /// Seconds of stun left, counted down in Update.
    /// </summary>
    float stunCD;
    bool chaseTarget;
    /// <summary>
    /// Makes the decay in MeleeStartAttack and ShootStartAttack apply once per spawn; Reset clears
    /// it.
    /// </summary>
    bool isDecayed;



    /// <summary>
    /// Runs after Awake, so InitializeData runs twice on the first spawn: once from Awake and again
    /// through Reset here.
    /// </summary>
    public void Start()
    {
        WwwDataManager.LinkShader(gameObject);

        switch (belongedScene)
        {
            case BelongedScene.Common:
                poolName = "common.gamescene";
                break;
            case BelongedScene.Castle:
                poolName = "castle.gamescene";
                break;
            case BelongedScene.Forest:
                poolName = "forest.gamescene";
                break;
            case BelongedScene.SeaSide:
                poolName = "seaside.gamescene";
                break;
            case BelongedScene.Desert:
                poolName = "desert.gamescene";
                break;
        }

        Reset();
    }

    #region iniData

    /// <summary>
    /// Stats grow linearly with GameStateManager.monsterLevel. For example, HPBase 100, HPDelta 10
    /// and level 5 give maxHP 150.
    /// </summary>
    void InitializeData()
    {
        if (GameStateManager.isTest)
        {
            maxHP = 4800;
            damage = 1;
            treasureRate = 0;
            exp = 10;
            atkCD = 1.2f;
            score = 100;
            HPtoTriggerSkill = 0.8f;
            MonsterSkillValue = 0.3f;

        }
        else
        {

            MonsterInfo thisMonsterInfo = MonsterManager.SharedInstance.GetMonsterInfoByID(monsterID);

            maxHP = (float)(thisMonsterInfo.HPBase + GameStateManager.monsterLevel * thisMonsterInfo.HPDelta);
            
			damage = (float)(thisMonsterInfo.DamageBase + GameStateManager.monsterLevel * thisMonsterInfo.DamageDelta);

            treasureRate = thisMonsterInfo.TreasureRate;
            exp = (float)thisMonsterInfo.MonsterExp;
            atkCD = thisMonsterInfo.AtkInterval;
            score = (float)thisMonsterInfo.MonsterScore;
            HPtoTriggerSkill = thisMonsterInfo.HPtoTriggerSkill;
            MonsterSkillValue = thisMonsterInfo.MonsterSkillValue;
        }

        bloodBar.GetComponent<MBloodBar>().SetBlood(1);

        //set attack animation speed
        if (_animation.GetClip("atk1"))
        {
            // Scales the clip so one swing lasts atkCD seconds: a 0.6 s clip with atkCD 1.2 plays
            // at speed 0.5.
            _animation["atk1"].speed = _animation["atk1"].length / (float)atkCD;
        }
    }

    void Awake()
    {
        InitializeData();
    }

    /// <summary>
    /// The pool calls this on each reuse, so a recycled monster gets fresh stats and state.
    /// </summary>
    void OnSpawned(PathologicalGames.SpawnPool pool)
    {
        Reset();
    }

    /// <summary>
    /// Restores full HP, body, shadow, trigger, blood bar, the neutral tint and the Alive tag, and
    /// empties the targets, so a despawned monster can be reused. Clearing isInitialized makes
    /// Update look the princess up again.
    /// </summary>
    public void Reset()
    {
        InitializeData();

        isDamageBlocked = false;

        isDecayed = false;
        isStuned = false;
        stunCD = 0;
        chaseTarget = false;

        isEnterAudioPlayed = false;
        isBossWarnPlayed = false;
        isInitialized = false;
        body.SetActive(true);
        _myMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        shadow.SetActive(true);
        myTrigger.SetActive(true);
        NGUITools.SetActive(bloodBar, true);
        bloodBar.GetComponent<MBloodBar>().Ini();
        curHP = maxHP;
        _animation.Play("idle");
        isDie = false;
        isVanish = false;
        gameObject.tag = "Alive";

        attackTargetList.Clear();
        attackTarget = null;
        MeleeAttackCount = 0;

        if (ffx)
        {
            Destroy(ffx);
        }
        isReset = true;
    }
    #endregion

    #region update
    public void Update()
    {
        // Waits for the game to start before fetching the princess; every later check in Update
        // reads that reference.
        if (!isInitialized && GameStateManager.gameStarted)
        {
            isInitialized = true;
            princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
        }

        // A stun ends once its time runs out, or at once if the monster has died.
        if (isInitialized && isStuned)
        {
            if (!isDie)
            {
                if (stunCD > 0)
                {
                    stunCD -= Time.deltaTime;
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
        if (isInitialized && !isVanish)
        {



            // Gap is monster x minus princess x. The boss warning fires once when it drops under
            // 24 units; the entry sound and blood bar fire once under 14.
            if (transform.position.x - princess.transform.position.x < 24 && !isBossWarnPlayed && isBoss)
            {
                Princess.SharedInstance.BossWarn();
                isBossWarnPlayed = true;
            }



            if (transform.position.x - princess.transform.position.x < 14 && !isEnterAudioPlayed)
            {
                enters.Play();
                isEnterAudioPlayed = true;
                ShowBloodBar();
            }
        }

        // While the princess is not alive the monster idles; PlayAni does nothing once the monster
        // is dead.
        if(isInitialized && !IsTargetLive(princess))
        {
            PlayAni("idle");
        }
       
        if (!isDie && isInitialized)
        {
            // Once the princess is more than 15 units past the monster in x, it is removed without
            // rewards.
            if (princess.transform.position.x - transform.position.x > 15f)
            {
                Vanish();
            }
        }


        #endregion
    }

    /// <summary>
    /// Layer 12 contact deals 500 to a boss and 1000000 to other monsters; layer 20 deals 1000000
    /// to both. Both go through Hurt, so boss damage blocking and monsterHurtRate still apply.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {

        if (isDie)
        {
            return;
        }
        if (other.gameObject.layer == 12)
        {
            if (isBoss)
            {
                 Hurt(500f);
            }
            else
            {
                Hurt(1000000f);
            }
        }
        else if (other.gameObject.layer == 20)
        {
            Hurt(1000000f);
        }
    }

    #region detect enemy
    /// <summary>
    /// Runs every physics step while a layer 8 object overlaps, adding a live hero to its slot if
    /// that slot is free. A hero that was not live on entry is picked up later, once it is.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            if (other.gameObject.name.Contains("Hero_0") && IsTargetLive(other.gameObject) && !attackTargetList.ContainsKey(0))
            {
                Debuger.Log("hero detected");
                attackTargetList.Add(0, other.gameObject);
            }
            else if (!other.gameObject.name.Contains("Hero_0") && IsTargetLive(other.gameObject))
            {

                // Objects other than Hero_0 are expected to carry FollowHero; its positionNum is
                // the slot key.
                int i = other.gameObject.GetComponent<FollowHero>().positionNum;

                if (!attackTargetList.ContainsKey(i))
                {
                    Debuger.Log("hero detected");

                    attackTargetList.Add(i, other.gameObject);

                }
            }

        }
    }

    /// <summary>
    /// Frees the leaving hero's slot, keyed the same way as in OnTriggerStay.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            if (other.gameObject.name.Contains("Hero_0"))
            {
                if (attackTargetList.ContainsKey(0))
                {
                    attackTargetList.Remove(0);

                }
            }
            else
            {

                int i = other.gameObject.GetComponent<FollowHero>().positionNum;

                if (attackTargetList.ContainsKey(i))
                {
                    attackTargetList.Remove(i);

                }
            }
        }
    }

    /// <summary>
    /// Null gives false. Otherwise the Alive tag counts, and a boss also accepts targets tagged
    /// Invisible.
    /// </summary>
    public bool IsTargetLive(GameObject tar)
    {
        if (tar == null)
        {
            return false;
        }
        else
            return tar.tag.Equals("Alive") || (isBoss && tar.tag.Equals("Invisible"));
    }
    #endregion

    public void ShowBloodBar()
    {
        bloodBar.GetComponent<MBloodBar>().StartAttack();
    }

    #region melee attack

    /// <summary>
    /// The fight effect appears 0.2 s later through Invoke, while target selection starts right
    /// away.
    /// </summary>
    public void MeleeStartAttack()
    {
        if (isDie)
        {
            return;
        }
        Debuger.Log("Start attack hero");

        //Decay begin
        if (!isDecayed)
        {
            isDecayed = true;
            // Decay shrinks damage and both HP values by their rates, keeping the HP fraction:
            // with rate 0.2, 1000 of 1000 HP becomes 800 of 800.
            damage *= 1 - GameStateManager.monsterDamageDecayRate;
            maxHP *= 1 - GameStateManager.monsterHPDecayRate;
            curHP *= 1 - GameStateManager.monsterHPDecayRate;
        }
        //Decay end



        Invoke("MeleeFightFx", 0.2f);


        MeleeFindAttackTarget();
    }

    void MeleeFightFx()
    {
        if (isDie)
        {
            return;
        }


        ffx = (GameObject)Instantiate(GameFxManager.SharedInstance.GetGameFx("fightFx"), transform.position + new Vector3(0, 1, -0.6f), Quaternion.identity);
        ffx.transform.parent = transform;
    }

    /// <summary>
    /// With more than one melee hero, slots 1 to 4 are tried in order before slot 0; otherwise only
    /// slot 0 is tried. No live target clears the target and ends the attack. An empty list changes
    /// nothing.
    /// </summary>
    public void MeleeFindAttackTarget()
    {
        Debuger.Log("attackTargetNum=" + attackTargetList.Count);
        if (attackTargetList.Count > 0)
        {
            if (GameHeroManager.meleeCount > 1)
            {
                for (int i = 1; i < 5; i++)
                {
                    if (attackTargetList.ContainsKey(i) && IsTargetLive(attackTargetList[i]))
                    {
                        attackTarget = attackTargetList[i];
                        StartCoroutine("MeleeAttack");
                        return;
                    }
                }
            }
            if (attackTargetList.ContainsKey(0) && IsTargetLive(attackTargetList[0]))
            {
                attackTarget = attackTargetList[0];
                StartCoroutine("MeleeAttack");
                return;
            }
            attackTarget = null;
            MeleeAttackEnd();
        }





    }

    /// <summary>
    /// Started by name, so Boss_Bear can stop it with StopCoroutine("MeleeAttack"). A stun or a
    /// dead princess only waits a frame. When the loop ends with the monster alive,
    /// MeleeFindAttackTarget starts a new run for the next target, so attacks chain until no target
    /// is left.
    /// </summary>
    IEnumerator MeleeAttack()
    {

        if (attackTarget && IsTargetLive(attackTarget))
        {
            transform.LookAt(attackTarget.transform);
        }
        while (!isDie && attackTarget && IsTargetLive(attackTarget))
        {
            if (isStuned)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            else if (!IsTargetLive(princess))
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            else
            {


                float dis = Vector3.Distance(transform.position, attackTarget.transform.position);
                // More than 0.1 beyond fight range: turn to the target and walk forward 2 units
                // per second.
                if (dis > fightDistance + 0.1f)
                {
                    transform.LookAt(attackTarget.transform);
                    this.transform.Translate(0, 0, 2 * Time.deltaTime);
                    _animation.CrossFade("run");
                    yield return new WaitForSeconds(Time.deltaTime);
                    if (isDie)
                    {
                        continue;
                    }

                }
                else
                {
                    // One swing lasts atkCD: with atkCD 1.2 and aniHitPoint 0.5, the sound plays
                    // at 0.48 s, damage lands at 0.6 s and the next swing starts at 1.2 s. After
                    // each wait a death check uses continue, so the loop condition ends it.
                    _animation["atk1"].time = 0f;
                    _animation.Play("atk1");
                    yield return new WaitForSeconds((float)atkCD * aniHitPoint*0.8f);
                    if (isDie)
                    {
                        continue;
                    }

                    atks.Play();
                    yield return new WaitForSeconds((float)atkCD * aniHitPoint * 0.2f);
                    if (isDie)
                    {
                        continue;
                    }


                    MeleeAttackEffect();
                    yield return new WaitForSeconds((float)atkCD * (1 - aniHitPoint));
                    // Bosses count completed swings; Boss_Bear uses the count to time its skill.
                    if (isBoss)
                    {
                        MeleeAttackCount++;
                    }
                    if (isDie)
                    {
                        continue;
                    }

                }

            }
        }
        if (!isDie)
        {
            MeleeFindAttackTarget();
        }

    }
    void MeleeAttackEffect()
    {


        if (attackTarget)
        {
            // Damage goes by message, so the target is expected to handle HurtNoEffect with a
            // float.
            attackTarget.SendMessage("HurtNoEffect", damage);
            
        }
    }
    void MeleeAttackEnd()
    {
        if (!isDie)
        {
            if (ffx)
                Destroy(ffx);
        }

    }
    #endregion

    #region shoot attack
    /// <summary>
    /// Same one-time decay as melee, but only a target is chosen; no coroutine or fight effect
    /// starts here.
    /// </summary>
    public void ShootStartAttack()
    {

        Debuger.Log("Start attack hero");
        //Decay begin
        if (!isDecayed)
        {
            isDecayed = true;
            damage *= 1 - GameStateManager.monsterDamageDecayRate;
            maxHP *= 1 - GameStateManager.monsterHPDecayRate;
            curHP *= 1 - GameStateManager.monsterHPDecayRate;
        }
        //Decay end
        ShootFindAttackTarget();
    }

    /// <summary>
    /// Unlike the melee search, an empty list also clears the target and calls ShootAttackEnd.
    /// </summary>
    public void ShootFindAttackTarget()
    {
        Debuger.Log("attackTargetNum=" + attackTargetList.Count);
        if (attackTargetList.Count > 0)
        {
            // Walks slots from 4 down to 0, so the highest-numbered slot is preferred.
            for (int i = 4; i >= 0; i--)
            {
                if (attackTargetList.ContainsKey(i) && IsTargetLive(attackTargetList[i]))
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

    public void ShootAttackEnd()
    {
        if (!isDie)
        {
            Destroy(ffx);
        }
    }
    #endregion

    #region ani effect
    public void PlayAni(string aniName)
    {
        if (isDie)
        {
            return;
        }

        _animation.Play(aniName);
    }


    #endregion

    #region blood control
    /// <summary>
    /// Bar fill is curHP / maxHP; for example, 300 of 1200 gives 0.25.
    /// </summary>
    public void RefreshBloodBar()
    {
        bloodBar.GetComponent<MBloodBar>().SetBlood(curHP / maxHP);
    }
    #endregion

    #region buff and debuff

    public void SetDamageBlocked(bool t)
    {
        isDamageBlocked = t;

    }

    /// <summary>
    /// Stops animation and changes the tint; Update counts stunCD down and then calls StunedEnd. A
    /// second call restarts the timer with the new length.
    /// </summary>
    public void Stuned(float t)
    {
        isStuned = true;

        _myMaterial.SetColor("_TintColor", new Color(0.85546875f, 0.859375f, 0.99609375f, 0.5f));
        _animation.Stop();

        stunCD = t;
    }

    /// <summary>
    /// Restores the tint that Reset sets; animation is not restarted here.
    /// </summary>
    public void StunedEnd()
    {
        _myMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        isStuned = false;
    }

    /// <summary>
    /// A boss with damage blocked halves hits above maxHP * MonsterSkillValue before the global
    /// hurt rate applies. With maxHP 4800 and value 0.3 the limit is 1440, so a 2000 hit becomes
    /// 1000.
    /// </summary>
    void Hurt(float d)
    {
        if (isDie)
        {
            return;
        }
        if (isBoss && isDamageBlocked && (d > (maxHP * MonsterSkillValue)))
        {
            d = d / 2;
        }
        Debuger.Log("Monster get hurt" + d);

        d = d * GameStateManager.monsterHurtRate;

        curHP -= d;



        // Only hits below 200000 after scaling show a floating number, so the 1000000 hits from
        // OnTriggerEnter show none at a hurt rate of 1.
        if (d < 200000f)
        {
            GameObject go = (GameObject)Instantiate(GameFxManager.SharedInstance.GetGameFx("hurtLabel"), bloodPo.position + new Vector3(0, -0.9f, 0), Quaternion.identity);
            go.SendMessage("SetL", d);
        }

  
        
        if (curHP <= 0)
        {

			if(!isDie)
			{
			
				Die ();

			}

        }
        else
        {
            RefreshBloodBar();
        }

    }

    #endregion
    /// <summary>
    /// Tag Dead and a disabled trigger make tag checks such as IsTargetLive treat the monster as
    /// gone. It grants score times monsterScoreRate and a kill, plus exp in level mode only. Then
    /// it plays die, slides 3.5 units along x over 0.4 s and calls Vanish after dielast seconds.
    /// </summary>
    public void Die()
    {
		if (isBoss)
            {
                Princess.SharedInstance.canInvisible = true;
            }
        myTrigger.SetActive(false);
        gameObject.tag = "Dead";
        isDie = true;
        shadow.SetActive(false);

        Destroy(ffx);
        Instantiate(GameSoundManager.SharedInstance.GetSoundObject("monsterdies" + "" + monsterID));



        bloodBar.GetComponent<MBloodBar>().Reset();
        NGUITools.SetActive(bloodBar, false);
        // Moves the blood bar back under the body before the monster is despawned or destroyed.
        bloodBar.transform.parent = body.transform;

        if (GameStateManager.curGameMode == GameMode.LevelMode)
        {
            GameMenuManager.SharedInstance.AddExp(exp);
        }
        GameMenuManager.SharedInstance.AddScore(score * GameStateManager.monsterScoreRate);

        GameMenuManager.SharedInstance.AddKillCount();


        _animation.Play("die");
        iTween.MoveTo(gameObject, transform.position + new Vector3(3.5f, 0, 0), 0.4f);


        Invoke("Vanish", dielast);
    }
    /// <summary>
    /// In endless mode the object goes back to its pool; if it was still alive, it first gets the
    /// same cleanup as Die, without rewards. In other modes it is destroyed. Update's distance
    /// check and Die's delayed call both lead here.
    /// </summary>
    public void Vanish()
    {
        isVanish = true;
        if (GameStateManager.SharedInstance.gameMode == GameMode.EndlessMode)
        {
            if (!isDie)
            {
                myTrigger.SetActive(false);
                gameObject.tag = "Dead";
                isDie = true;
                shadow.SetActive(false);

                Destroy(ffx);


                bloodBar.GetComponent<MBloodBar>().Reset();
                NGUITools.SetActive(bloodBar, false);
                bloodBar.transform.parent = body.transform;
            }
            PathologicalGames.PoolManager.Pools[poolName].Despawn(transform);
        }
        else
        {
            if (!isDie)
            {
                bloodBar.transform.parent = body.transform;
            }


            Destroy(gameObject);
        }
    }
}
