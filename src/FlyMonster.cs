/*
 * Controls a flying monster with its own logic, separate from BaseMonster. Once the game starts it
 * tracks its x distance to the princess: within 14 units it plays its entry sound and sets its
 * blood bar following, and within 8 it schedules a dive. The dive descends until a downward
 * raycast finds layer 9, flies level for a moment, then plays the dive animation and effect. Its
 * trigger hurts heroes on contact, and Hurt, Die and Vanish handle damage, rewards and removal.
 * InitializeData loads stats from MonsterManager, and Reset reloads them and restores visuals so
 * pooled instances can be reused.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

////////////////////////Monster Controler////////////////
public class FlyMonster : MonoBehaviour
{
    public int monsterID;
    private UnityEngine.Object silverChest;
    private UnityEngine.Object goldenChest;
    private UnityEngine.Object flyGold;
    private UnityEngine.Object stunedFxObject;
    private UnityEngine.Object fightFx;
    private UnityEngine.Object dies;


    //***********Logic part begin****************//
    private float damage;
    private float maxHP;
    private float curHP;
    private float exp;
    private float score;
    private double treasureRate;
    /// <summary>
    /// Set per prefab; Start turns it into the PoolManager pool name that Vanish despawns into.
    /// </summary>
    public BelongedScene belongedScene;
    private string poolName;
    /// <summary>
    /// Length of the downward ray used during the descent, which stops once layer 9 lies within
    /// this distance below.
    /// </summary>
    public float finalheight;
    /// <summary>
    /// Phase flags: diveflag starts the descent, isreachfinalheight ends it and starts level
    /// flight, and speedupflag starts the final dive. Reset clears all three.
    /// </summary>
    private bool isreachfinalheight = false;
    private bool diveflag = false;
    private bool speedupflag = false;

    /// <summary>
    /// Seconds between Die and Vanish; this covers the die animation and the 0.4 s knock-back move.
    /// </summary>
    public float dielast;

    /// <summary>
    /// Set on the first frame after GameStateManager.gameStarted. The princess is looked up only
    /// then, so every branch that reads princess checks this first.
    /// </summary>
    private bool isInitialized = false;

    private RaycastHit hitInfo;

    private bool isEnterAudioPlayed = false;
    //***********Logic part end****************//
    //********Animation component***********//
    public Animation _animation;
    public Transform bloodPo;
    [SerializeField]
    private GameObject body;
    [SerializeField]
    private AudioSource dives;
    [SerializeField]
    private AudioSource enters;
    [SerializeField]
    private GameObject bloodBar;
    [SerializeField]
    private GameObject myTrigger;
    [SerializeField]
    private Transform stunedFxPosition;
    [SerializeField]
    private Material _myMaterial;
    [SerializeField]
    private GameObject shadow;
    //Dive Fx
    [SerializeField]
    private GameObject divefx;
    
    private GameObject stunedFx;
    //Fly Fx
    private GameObject ffx;
    

    public GameObject princess;
    public GameObject attackTarget;

    public bool isDie = false;
    private bool isVanish = false;
    private bool isStuned = false;
    private bool isPreAniPlayed = false;
    private bool isDiveAniPlayed = false;

    /// <summary>
    /// Seconds of stun left; Update counts it down.
    /// </summary>
    private float stunCD = 0;

    private bool chaseTarget = false;

    public Dictionary<int, GameObject> attackTargetList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Read from RunSpeed once, when the object is created.
    /// </summary>
    private float speed = GameSceneSetting.RunSpeed * 1.0f;
    private double atkanispeed = 1.0;

    //********Public variant end********//

    LayerMask mask = 1 << 9;

    void Start()
    {

        // The pool name must match the PoolManager pool for this scene, or Vanish cannot despawn
        // in endless mode.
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
        // Reset reloads stats that Awake has already loaded, and also restores visuals and flags.
        Reset();
    }

    /// <summary>
    /// In normal play HP and damage grow linearly with monster level. Example: HPBase 100, HPDelta
    /// 10 and level 5 give 150 HP, and with levelID 1 or more the factor 0.3 leaves 45.
    /// </summary>
    void InitializeData()
    {
        if (GameStateManager.isTest)
        {
            maxHP = 50;
            damage = 15;
            treasureRate = 0;
            exp = 10;
            score = 100;
        }
        else
        {
            MonsterInfo monsterInfo = MonsterManager.SharedInstance.GetMonsterInfoByID(monsterID);
            maxHP = (float)(monsterInfo.HPBase + GameStateManager.monsterLevel * monsterInfo.HPDelta);
            damage = (float)(monsterInfo.DamageBase + GameStateManager.monsterLevel * monsterInfo.DamageDelta);
            treasureRate = monsterInfo.TreasureRate;
            exp = (float)monsterInfo.MonsterExp;
            score = (float)monsterInfo.MonsterScore;
        }
        
        // Scales max HP to 10% when levelID is below 1 and to 30% otherwise, then fills current
        // HP.
        if (LevelModeResourceManager.levelID < 1)
        {
            maxHP *= 0.1f;
            curHP = maxHP;
        }
        else
        {
            maxHP *= 0.3f;
            curHP = maxHP;
        }
    }

    void Awake()
    {
        // Loads stats before any Start or Reset, so the fields hold values from the start.
        InitializeData();
        int temp = UnityEngine.Random.Range(0, 100);
        WwwDataManager.LinkShader(gameObject);
    }

    void OnSpawned(PathologicalGames.SpawnPool pool)
    {
        Reset();
    }

    void Reset()
    {
        InitializeData();
        body.SetActive(true);
        _myMaterial.SetColor("_TintColor", new Color(0.5F, 0.5F, 0.5F, 0.5F));
        myTrigger.SetActive(true);
        GetComponent<BoxCollider>().enabled = true;
        NGUITools.SetActive(bloodBar, true);
        bloodBar.SendMessage("Ini");
        curHP = maxHP;
        _animation.Play("idle");
        isDie = false;
        isVanish = false;
        gameObject.tag = "Alive";
        diveflag = false;
        isreachfinalheight = false;
        speedupflag = false;
        isEnterAudioPlayed = false;
    }



    // Update is called once per frame
    public void Update()
    {

        //1. Initlized
        if (!isInitialized && GameStateManager.gameStarted)
        {
            // Runs once: initialization and the princess lookup happen on the first frame of a
            // started game.
            isInitialized = true;
            princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;

            //Default Death
            if (!isVanish)
            {
                // Removes a monster that is already more than 8 units behind the princess in x
                // when the game starts.
                if (transform.position.x - princess.transform.position.x < -8)
                {
                    Vanish();
                }
            }

        }


        //Stun
        if (isStuned)
        {
        // The stun ends on the first frame after stunCD reaches 0 or below. The movement code
        // below still runs while stunned.
        if (stunCD > 0) stunCD -= Time.deltaTime;
        else
            StunedEnd();
        }

        if (isInitialized)
        {
            //Aduio
            if (transform.position.x - princess.transform.position.x < 14 && !isEnterAudioPlayed)
            {
                enters.Play();
                isEnterAudioPlayed = true;
                bloodBar.GetComponent<MBloodBar>().StartAttack();
            }
        }

        //Dive starter
        if (isInitialized)
        {
            // Within 8 units it moves +x at speed and calls Invoke again on every frame. The first
            // call, 1.5 s later, sets diveflag and ends this branch; calls still pending only set
            // the flag again.
            if (transform.position.x - princess.transform.position.x < 8 && !diveflag)
            {
                transform.Translate(speed * Time.deltaTime, 0, 0);
                Invoke("StartDive", 1.5f);      
            }
        }

        // Descent: 1.2 × speed forward and 10 units per second down, until the ray finds layer 9.
        if (!isDie && isInitialized && diveflag && !isreachfinalheight)
        {
            _animation.Play("idle");
            transform.Translate(1.2f * speed * Time.deltaTime, -10 * Time.deltaTime, 0);
            // The ray starts 0.2 units above the pivot, and the mask limits hits to layer 9.
            if (Physics.Raycast(transform.position + new Vector3(0, 0.2f, 0), Vector3.down, out hitInfo, finalheight, mask.value))
            {
                if (hitInfo.collider.gameObject.layer == 9)
                {
                    isreachfinalheight = true;
                }
            }
        }
        // Level flight at speed. As with the dive, StartSpeedUp is re-invoked every frame, and the
        // first call after 1.0 s moves the monster to the final phase.
        if (!isDie && isInitialized && diveflag && isreachfinalheight && !speedupflag)
        {
            if (!isPreAniPlayed)
            {
                _animation.Play("shoot");
                Invoke("PlayDiveAudio", 0.8f);
                isPreAniPlayed = true;
            }
            transform.Translate(speed * Time.deltaTime, 0, 0);
            Invoke("StartSpeedUp", 1.0f);
        }

        if (!isDie && isInitialized && diveflag && isreachfinalheight && speedupflag)
        {
            if (!isDiveAniPlayed)
            {
                _animation.Play("dive");
                isDiveAniPlayed = true;
            }
            if (!divefx.activeSelf)
            {
                divefx.SetActive(true);
            }
            // The factor depends on the frame time. At 60 fps it is 1 − 3.5 = −2.5, so local x
            // changes by −2.5 × speed per second. At 30 fps it is 1 − 7 = −6, giving −6 × speed
            // per second.
            transform.Translate((1 - 210 * Time.deltaTime) * speed * Time.deltaTime, 0, 0);
        }
        if (!isDie && isInitialized)
        {
            // Removes the monster once it is more than 15 units behind the princess in x.
            if (princess.transform.position.x - transform.position.x > 15)
            {
                Vanish();
            }
        }
    }

    void StartDive()
    {
        diveflag = true;
    }
    void StartSpeedUp()
    {
        speedupflag = true;
    }

    void OnTriggerEnter(Collider other)
    {
        // A layer 12 contact deals 10000 through Hurt. A layer 8 contact sends this monster's
        // damage to the other object as HurtWithEffect.
        if (other.gameObject.layer == 12)
        {
            Hurt(10000);
        }
        else if (other.gameObject.layer == 8)
        {
            Debuger.Log("hitHero");
            other.gameObject.SendMessage("HurtWithEffect", damage);
        }
    }

    private void PlayDiveAudio()
    {
        if (!isDie)
        {
            dives.Play();
        }
    }

    public void PlayAni(String aniName)
    {
            _animation.Play(aniName);
    }

    /// <summary>
    /// Tints the material and stops the animation. Update counts stunCD down and calls StunedEnd,
    /// which restores the normal tint.
    /// </summary>
    public void Stuned(float t)
    {
        _myMaterial.SetColor("_TintColor", new Color(0.85546875F, 0.859375F, 0.99609375F, 0.5F));
        _animation.Stop();
        stunCD = t;
        isStuned = true;
        
    }
    
    public void StunedEnd()
    {
        _myMaterial.SetColor("_TintColor", new Color(0.5F, 0.5F, 0.5F, 0.5F));
        isStuned = false;
    }

    /// <summary>
    /// Scales the incoming damage by monsterHurtRate, subtracts it from HP, shows a number label,
    /// and either kills the monster or updates the blood bar fraction.
    /// </summary>
    private void Hurt(float d)
    {
        if (isDie)
        {
            return;
        }
        Debuger.Log("Monster get hurt" + d);
        d = d * GameStateManager.monsterHurtRate;
        curHP = curHP - d;
        // Labels appear only for scaled damage under 2000, so the 10000 contact hit at rate 1
        // shows none.
        if (d < 2000)
        {
            GameObject hurtLabel = (GameObject)Instantiate(GameFxManager.SharedInstance.GetGameFx("hurtLabel"), bloodPo.position + new Vector3(0, -1.2f, 0), Quaternion.identity);
            hurtLabel.SendMessage("SetL", d);
        }

        if (curHP <= 0)
        {
            if (!isDie)
            {
                // Example: 45 max HP and a 50 hit leave −5, so Die runs and the blood bar is not
                // updated.
                Die();
            }
        }
        else
        {
            // Example: 30 of 45 HP sends a fill of 0.667.
            bloodBar.SendMessage("SetBlood", curHP / maxHP);
        }
    }

    /// <summary>
    /// Turns off collision, tag and effects so no further hits land, grants experience and score,
    /// rolls the treasure chance, plays the die animation with a 3.5-unit push along x, and
    /// schedules Vanish after dielast.
    /// </summary>
    public void Die()
    {
        myTrigger.SetActive(false);
        gameObject.tag = "Dead";
        isDie = true;
        GetComponent<BoxCollider>().enabled = false;
        shadow.SetActive(false);
        divefx.SetActive(false);
        GameObject.Destroy(ffx);
//播放怪死的声音：
        Instantiate(GameSoundManager.SharedInstance.GetSoundObject("monsterdies"+monsterID.ToString()));


        NGUITools.SetActive(bloodBar, false);

        GameMenuManager.SharedInstance.AddExp(exp);
        GameMenuManager.SharedInstance.AddScore(score);

        int random = UnityEngine.Random.Range(0, 100);
        // With treasureRate 0.25, rolls 0 to 24 pass, which is a 25% chance.
        if (random < 100 * treasureRate)
        {
            int random2 = UnityEngine.Random.Range(0, 4);
        }
        _animation.Play("die");
        iTween.MoveTo(gameObject, transform.position + new Vector3(3.5f, 0, 0), 0.4f);
        Invoke("Vanish", dielast);
    }

    public void Vanish()
    {
        isVanish = true;
        // MBloodBar reparents the bar under UIRoot, so it is moved back under body here and leaves
        // together with the monster.
        bloodBar.transform.parent = body.transform;
        // Endless mode reuses instances through the pool, and OnSpawned later runs Reset. Other
        // modes destroy the object.
        if (GameStateManager.SharedInstance.gameMode == GameMode.EndlessMode)
            PathologicalGames.PoolManager.Pools[poolName].Despawn(transform);
        else
            Destroy(gameObject);
    }
}
