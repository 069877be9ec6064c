/*
 * Drives one party hero in a side-scrolling run: BaseBorn loads stats (fixed test values or
 * HeroInfo), builds the head and HP UI, starts passive skills and registers the hero with
 * GameHeroManager, while LoadResources in Awake caches sounds and effect prefabs. Each frame
 * Update ticks shield timers, regeneration and buffs and sets applyPhysic from _characterState.
 * ApplyPhysics moves the CharacterController through ApplyJump, Move and ApplyGravity, with Jump
 * and DoubleJump only queuing requests for it. Combat tweens the hero next to a target (GoAttack)
 * and loops the Attack coroutine, and incoming damage flows HurtWithEffect → ArmourProcess →
 * ShieldProcess → BaseHurt → BaseDie, which may revive instead of killing. heroID 0 takes the
 * princess branches, a lent hero's heroID is made negative, and much state is shared through
 * static GameStateManager fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BasicHero : MonoBehaviour {
	/// <summary>
	/// States of the per-hero state machine; SetWeakCharacterState will not override GroundAtking,
	/// Bouncing or Sliding, so only explicit assignments leave those states.
	/// </summary>
	public enum CharacterState {
		Idle = 0,
		Running = 1,
		GroundAtking = 2,
		Jumping = 3,
		DoubleJumping = 4,
		OnDragon = 5,
		isFallen = 6,
		Forming = 7,
		Standing =8,
		Bouncing =9,
		Sliding = 10,
		StandAtking = 11,
	}
	
	/// <summary>
	/// Slot in the party formation, read from GameHeroManager.GetHeroPosition; it feeds the lane z
	/// offsets in GoAttack and Attack, the tween delays and the "f0p" marker lookup in FallenCheck.
	/// </summary>
	public int positionNum = 1;
	/// <summary>
	/// Set by BaseBorn for every heroID except 0; while true, Update does not cross-fade to "run"
	/// or "stand".
	/// </summary>
	public bool isBorn = false;
	public bool isDie = false;
	public bool isHurt = false;
	public bool applyPhysic = false;
	private bool isAfterReborn = false;
	/// <summary>
	/// Current state; Update reads it to decide applyPhysic, and Jump, DoubleJump, StartBouncing
	/// and SetWeakCharacterState gate on it.
	/// </summary>
	public BasicHero.CharacterState _characterState = BasicHero.CharacterState.Running;
	/// <summary>
	/// Positive while loading resources and data; BaseBorn negates it for a lent hero, so skill
	/// switches and artifact calls use Mathf.Abs(heroID).
	/// </summary>
	public int heroID = 1;
	private HeroInfo _heroInfo;
	
	public AttackType _attackType = AttackType.Melee;
	/// <summary>
	/// Damage per hit before attack-rate bonuses; StandAttackEffect uses it unscaled.
	/// </summary>
	private float curDamage = 1f;
	/// <summary>
	/// Full period of one Attack cycle in seconds, split into a 0.3 s wind-up and the rest;
	/// MadEffect divides it for a while.
	/// </summary>
	private float attackInterval = 0.6f;
	/// <summary>
	/// Standoff distance in x for ranged heroes in the normal formation case.
	/// </summary>
	private float attackRange = 3f;
	
	
	public CollisionFlags collisionFlags = CollisionFlags.None;
	/// <summary>
	/// Speeds and landing bookkeeping shared by UpdateSmoothedMovementSpeed, ApplyJump,
	/// ApplyGravity and Fallen.
	/// </summary>
	public HeroMovementState _movementState = new HeroMovementState();
	
	
	private bool isLendHero = false;
	
	
	/// <summary>
	/// Both HP values start at 1 so ratios such as curHP/maxHP stay finite before InitializeData
	/// runs.
	/// </summary>
	private float maxHP = 1f;
	private float curHP = 1f;
	
	float basicDamage = 1f;
	float myArmour = 0f;
	float myLifeStealRate = 0f;
	float regeRate = 0;
	/// <summary>
	/// Added to GameStateManager.teamArmor and teamAtkRate in BaseBorn and subtracted again in
	/// BaseDie, so the team totals stay balanced over a hero's life.
	/// </summary>
	float teamArmour = 0;
	float teamAtkRate = 0;
	/// <summary>
	/// Counts swings: when atkCount%3 == 0 the "atk2" clip plays, otherwise "atk1"; its parity also
	/// picks which pre-attack sound plays.
	/// </summary>
	int atkCount = 0;
	
	public bool isInvisible = false;
	/// <summary>
	/// Time spent pinned at Princess.curY while descending; at most holdFallenTimeLimit (0.2 s).
	/// Landing sets it to 10 so no hold happens until a first jump resets it to 0.
	/// </summary>
	private float holdFallenTime = 0;
	private float holdFallenTimeLimit = 0.2f;
	public bool isStandAttacking = false;
	
	public SkillType _skillType = SkillType.PassiveSkill;
	/// <summary>
	/// Cooldown handed to the head UI in InitializeHead; test mode uses 15.
	/// </summary>
	float skillCD = 20f;
	/// <summary>
	/// Copied from the target's fightDistance in GoAttack; melee heroes stand this far left of the
	/// target.
	/// </summary>
	float fightDis;
	/// <summary>
	/// Seconds of continuous falling after which ApplyGravity calls Fallen.
	/// </summary>
	float landTimeLimit = 1f;
	public bool noHurt = false;
	
	/// <summary>
	/// Raised by AutoSkillReady and consumed by StartAutoSkill, or by hero 4's extra shot in
	/// RangedAttackEffect and StandAttackEffect.
	/// </summary>
	bool isAutoSkillReady = false; 
	
	/// <summary>
	/// Hero 9's one-time self revival; BaseDie checks it before any team revival and clears it
	/// after use.
	/// </summary>
	bool selfRebornEffectOn = false;
	float selfRebornHPAmount = 0f;
	/// <summary>
	/// Remaining absorb pool for ShieldProcess; ShieldEffect only ever raises it, ShieldEffectOff
	/// zeroes it.
	/// </summary>
	float shieldHP = 0;
	GameObject regeBuffInstance = null;
	GameObject madBuffInstance = null;
	GameObject doubleDamageBuffInstance = null;
	GameObject shieldFxInstance = null;
	GameObject superShieldFxInstance = null;
	bool shieldOn = false;
	bool superShieldOn = false;
	/// <summary>
	/// Remaining seconds for each shield, counted down in Update; a timer hitting zero switches its
	/// shield off.
	/// </summary>
	float shieldTime = 0,superShieldTime = 0;
	/// <summary>
	/// Set for hero 16 when its passive starts; Update turns it into a single SkillEffect once the
	/// shared revival has been used.
	/// </summary>
	bool rebornSkillOn = false;
	/// <summary>
	/// Skill strength from HeroInfo; for heroes in the percentage list it is divided by 100, so a
	/// stored 30 becomes 0.3.
	/// </summary>
	float skillMainValue;
	/// <summary>
	/// Factor by which MadEffect divides attackInterval and MadEffectEnd multiplies it back.
	/// </summary>
	float madPara = 2f;
	
	GameObject H18Fires = null;
	
	//superSkill
	public bool isPlayingSuperSkill=false;
	
	//end of superskill
	
	public bool jump = false;
	/// <summary>
	/// Jump requests: Jump and DoubleJump set these, and ApplyJump consumes both on the next
	/// physics step.
	/// </summary>
	public bool doubleJump = false;
	/// <summary>
	/// Set on the first grounded frame after a fall and by GoAttack; cleared by jumps, Fallen and
	/// BouncingEnd.
	/// </summary>
	public bool touchGround = false;
	public bool attackEnd = false;

	/// <summary>
	/// Armed 0.3 s after a bounce starts so the ground raycast in Update cannot end the bounce at
	/// its launch point.
	/// </summary>
	bool bouncingDetectGround = false;
	public bool bounceEnd = false;
	
	//for princess skill
	public bool invisibleTrigger=false;
	/// <summary>
	/// Raised by InvisibleEffect and by the princess's Fallen for princess skill logic; nothing in
	/// this class lowers them.
	/// </summary>
	public bool fallenTrigger=false;
	//endofprinceskill
	
	//Animation
	[SerializeField]
	public Animation _animation;
	/// <summary>
	/// Handle to the "atk1" clip state, whose speed Attack resets to 1 each swing.
	/// </summary>
	private AnimationState _atkClipState;
	
	//Materials & Renderer
	public SkinnedMeshRenderer[] _bodyRenderers;
	
	//Audios
	private AudioSource atks;
	/// <summary>
	/// Pre-attack sounds; pre_atks1 also plays as the princess's jump voice, with pitch 1.0 for the
	/// first jump and 1.2 for the second.
	/// </summary>
	private AudioSource pre_atks1,pre_atks2;
	private AudioSource hurts;
	private AudioSource borns;
	private AudioSource dies;
	/// <summary>
	/// Prefab object, not a source: BaseDie instantiates it at the death spot and plays its
	/// AudioSource.
	/// </summary>
	private GameObject dies2;
	private AudioSource vics;
	private AudioSource skills;
	/// <summary>
	/// Volume captured at load so the random halving in the attack effects always starts from the
	/// same base and never compounds.
	/// </summary>
	private float baseAtkVolume;
	
	//Head& HP
	private GameObject HPBar = null;
	/// <summary>
	/// HPBar/_hpBar is the head icon in the "Heads" UI; HPBar2/_hpBar2 is a floating bar shown only
	/// while ground attacking.
	/// </summary>
	private HeroHPBar _hpBar;
	private GameObject HPBar2 = null;
	private HPBar _hpBar2;
	
	//MainBody
	[SerializeField]
	public GameObject mainBody;
	
	/// <summary>
	/// Current fight target; the attack loops stop once it is gone or its tag is no longer "Alive".
	/// </summary>
	public GameObject attackTarget;
	
	//Transform
	[SerializeField]
	private Transform arrowT;
	
	/// <summary>
	/// Index 0 is the normal body material and index 1 the invisible one; Awake reads index 1, so
	/// at least two entries are needed.
	/// </summary>
	[SerializeField]
    private Material[] myMaterials;
	
	//Effect
	Object healFx;
	Object healL;
	Object hurtLabel;
	Object meleeAtkFx;
	Object bullet;
	Object regeBuffFx;
	Object flashFx;
	Object madFx;
	Object shieldFx;
	Object superShieldFx;
	Object rebornFx;
	Object stealLifeFx;
	Object invisibleFx;
	Object largeHealFx;
	Object appleFx;
	Object blastSkillFx;
	//utra
	Object utraFx1;
	Object utraFx2;
	
	/// <summary>
	/// Re-resolves the shader of myMaterials[1] by name through Shader.Find and assigns the match
	/// back, logging either way, then caches resources; this runs before BaseBorn, so heroID is
	/// still positive here.
	/// </summary>
	protected void Awake(){
		WwwDataManager.LinkShader(gameObject);
		
		//修改材质
		var palettedShader = Shader.Find(myMaterials[1].shader.name);
		if (palettedShader) {
			Debuger.Log(myMaterials[1].shader.name +" found " + palettedShader.name);
			myMaterials[1].shader = palettedShader;
		}else {
			Debuger.Log(myMaterials[1].shader.name+" found no matching shader");
		}
		
		LoadResources();
	}
	
	// Use this for initialization
	protected void Start () {
	}
	
	/// <summary>
	/// Subscribes to HeroSkillManager's static team-skill events; because the events are static,
	/// each call needs a matching BaseOnDespawned or the handlers stay attached after the hero
	/// leaves.
	/// </summary>
	public void BaseOnSpawned(){
		//bind events
		HeroSkillManager.TeamSkillEffectEvent += TeamSkillEffect;
		HeroSkillManager.TeamSkillEffectEndEvent += TeamSkillEffectEnd;
	}
	
	public void BaseOnDespawned(){
		HeroSkillManager.TeamSkillEffectEvent -= TeamSkillEffect;
		HeroSkillManager.TeamSkillEffectEndEvent -= TeamSkillEffectEnd;
	}
	
	/// <summary>
	/// Every child under "_sounds" named here must exist, since each result is used directly.
	/// </summary>
	private void LoadResources(){
		//Audios
		atks = transform.FindChild("_sounds/atks").GetComponent<AudioSource>();
		// Saved before any attack changes atks.volume.
		baseAtkVolume = atks.volume;
		pre_atks1 = transform.FindChild("_sounds/atks1").GetComponent<AudioSource>();
		pre_atks2 = transform.FindChild("_sounds/atks2").GetComponent<AudioSource>();
		hurts = transform.FindChild("_sounds/hurts").GetComponent<AudioSource>();
		borns = transform.FindChild("_sounds/borns").GetComponent<AudioSource>();
		dies = transform.FindChild("_sounds/dies").GetComponent<AudioSource>();
		dies2 = transform.FindChild("_sounds/dies2").gameObject;
		vics = transform.FindChild("_sounds/vics").GetComponent<AudioSource>();
		skills = transform.FindChild("_sounds/skills").GetComponent<AudioSource>();
		
		//特殊
		if(heroID == 18){
			H18Fires = transform.FindChild("Fires").gameObject;
		}
		
		//Fx
		if(GameHeroManager.GetHeroAttackType(heroID) == AttackType.Melee){
			meleeAtkFx = GameFxManager.SharedInstance.GetGameFx("H"+heroID+"_atkFx");
		}else{
			bullet = GameFxManager.SharedInstance.GetGameFx("H"+heroID+"_Bullet");
		}
		// Per-hero extras: hero 1's apple prefab for AutoSkillEffect and the blast prefabs that
		// BlastSkillEffect and hero 19's super skill spawn.
		switch(heroID){
			case 1:
				appleFx = GameFxManager.SharedInstance.GetGameFx("FlyApple");
				break;
			case 14:
				blastSkillFx = GameFxManager.SharedInstance.GetGameFx("H14_SkillFx");
				break;
			case 15:
				blastSkillFx = GameFxManager.SharedInstance.GetGameFx("H15_SkillFx");
				break;
			case 19:
				blastSkillFx = GameFxManager.SharedInstance.GetGameFx("H19_SkillFx");
				break;
		}
		healFx = GameFxManager.SharedInstance.GetGameFx("healFx");
		regeBuffFx = GameFxManager.SharedInstance.GetGameFx("regeBuffFx");
		flashFx = GameFxManager.SharedInstance.GetGameFx("flashFx");
		madFx = GameFxManager.SharedInstance.GetGameFx("madFx");
		shieldFx = GameFxManager.SharedInstance.GetGameFx("shieldFx");
		superShieldFx = GameFxManager.SharedInstance.GetGameFx("superShieldFx");
		rebornFx = GameFxManager.SharedInstance.GetGameFx("rebornFx");
		stealLifeFx = GameFxManager.SharedInstance.GetGameFx("stealLifeFx");
		invisibleFx = GameFxManager.SharedInstance.GetGameFx("invisibleFx");
		largeHealFx = GameFxManager.SharedInstance.GetGameFx("ultraEffect48_2");
		healL = GameFxManager.SharedInstance.GetGameFx("healLabel");
		hurtLabel = GameFxManager.SharedInstance.GetGameFx("hurtLabel2");
		// Heroes above 16 have super skills: all share utraFx1's name and each of 17 to 20 gets
		// its own second effect.
		if(heroID > 16){
			utraFx1 = GameFxManager.SharedInstance.GetGameFx("ultraEffect18");
			switch(heroID){
				case 17:
					utraFx2 = GameFxManager.SharedInstance.GetGameFx("ultraEffect18_2");
					break;
				case 18:
					utraFx2 = GameFxManager.SharedInstance.GetGameFx("ultraEffect28_2");
					break;
				case 19:
					utraFx2 = GameFxManager.SharedInstance.GetGameFx("ultraEffect38_2");
					break;
				case 20:
					utraFx2 = GameFxManager.SharedInstance.GetGameFx("ultraEffect48_3");
					break;
			}
		}
	}
	
	/// <summary>
	/// Fills combat stats; BaseBorn calls it before it negates heroID, so the HeroInfo lookup uses
	/// the positive ID.
	/// </summary>
	private void InitializeData(){
		_characterState = BasicHero.CharacterState.Running;
		
		_atkClipState = _animation["atk1"];
		
		//Initialize hp etc.
		//对于测试
		if(GameStateManager.isTest){
			maxHP = 200f;
			if(heroID == 0){
				maxHP = 400f;
			}
			curDamage = 20f;
			regeRate = 0f;
			// Random.Range with ints excludes the upper bound, so this yields 10 to 13 tenths: an
			// interval of 1.0 to 1.3 s.
			attackInterval = (float) Random.Range(10,14) / 10f;
			skillCD = 15f;
			skillMainValue = 1;
		}else{
			// A lent hero's stats come from EndlessModeManager rather than the player's own
			// HeroManager.
			if(isLendHero){
				_heroInfo = EndlessModeManager.SharedInstance.LendHeroInfo;
			}else{
				_heroInfo = HeroManager.SharedInstance.GetHeroInfoByID(heroID);
			}
			//basic info
			maxHP = (float)_heroInfo.HeroCurrentMaxHP * GameStateManager.heroHPRate;
			curDamage = (float)_heroInfo.HeroCurrentDamage ;
			regeRate = (float)_heroInfo.HeroCurrentRege;
			attackInterval = ((float)_heroInfo.HeroAtkInterval) * 1f;
			
			// The princess (heroID 0) keeps the default skill values.
			if(heroID != 0){												//特殊 公主
				skillMainValue = (float)_heroInfo.HeroNormalSkill.SkillCurrentValue;
				skillCD = (float)_heroInfo.HeroNormalSkill.SkillCurrentCD;
				// Heroes whose skill value is stored as a whole percentage; dividing by 100 turns
				// 25 into the 0.25 rate used by the passive and active skills.
				List<int> specialHeroSkillList = new List<int>{5,6,9,10,11,16,20}; 
				if(specialHeroSkillList.Contains(heroID)){
					skillMainValue /= 100f;
				}
			}
			
			
			Debuger.Log("Hero "+heroID+"'s max HP = "+maxHP);
			Debuger.Log("Hero "+heroID+"'s regeRate = "+regeRate);
		}
	}
	
	/// <summary>
	/// Order matters: isLendHero must be set before InitializeData picks the HeroInfo source and
	/// before InitializeHead shows the friend icon, and the stats must exist before
	/// StartPassiveSkill reads skillMainValue.
	/// </summary>
	public void BaseBorn(bool isLend){
		if(heroID != 0){
			isBorn = true;
		}
		isLendHero = isLend;
		
		InitializeData();
		InitializeHead();
		StartPassiveSkill();
		
		//artifact effect
		if(!GameStateManager.isTest && heroID != 0 &&  _heroInfo.Artifact != null && _heroInfo.Artifact.IsUnlocked){
			float artfValue = ( (float) _heroInfo.Artifact.SkillCurrentValue) / 100f;
			HeroSkillManager.SharedInstance.ArtifactEffect(Mathf.Abs(heroID),artfValue);
		}
		
		// Monsters and the attack loops compare against this tag; BaseDie sets "Dead" and
		// invisibility sets "Invisible".
		gameObject.tag = "Alive" ;
		borns.Play();
		GameStateManager.teamArmor += teamArmour;
		GameStateManager.teamAtkRate += teamAtkRate;
		myArmour = 0;
		
		// Birth always starts at full HP, after any artifact effect has been applied.
		curHP = maxHP;
		
		// Negating the ID lets a lent hero share a hero number with one the player owns without
		// clashing in GameHeroManager's lists; positionNum is looked up with the negated ID.
		if(isLend){//使用DictionarySaveHeroObject 避免重复添加英雄
			heroID *= -1;
		}
		positionNum = GameHeroManager.SharedInstance.GetHeroPosition(heroID);
		
		GameHeroManager.SharedInstance.AddHero(heroID);
		
		//将自己添加到英雄游戏单件列表
		GameHeroManager.SharedInstance.AddHeroToList(heroID,gameObject);
		// Yaw 90 faces the hero along +x, the running direction; AttackEnd and SlidingEnd restore
		// the same facing.
		transform.eulerAngles = new Vector3(0,90,0);
	}
	
	/// <summary>
	/// Builds three UI objects: the head under the scene's "Heads" object, a floating HP bar parked
	/// far off-screen at x = -10000 and hidden, and a coin-eating animation parented at the hero's
	/// origin.
	/// </summary>
	private void InitializeHead(){
		HPBar=(GameObject)Instantiate(GameCommonObjectManager.SharedInstance.GetObject("heroHead"),new Vector3(0,200,0),Quaternion.identity);

		HPBar2 = (GameObject)Instantiate(GameCommonObjectManager.SharedInstance.GetObject("HPBar"),new Vector3(-10000,0,0),Quaternion.identity);
		GameObject EatAnimation = (GameObject)Instantiate(GameCommonObjectManager.SharedInstance.GetObject("EatCoin"),transform.position,Quaternion.identity);
		EatAnimation.transform.parent = transform;
		EatAnimation.transform.localPosition = new Vector3(0,0,0);
		EatAnimation.transform.localEulerAngles = new Vector3(0,0,0);
		HPBar.name = "HeroHead" + heroID;
		HPBar.transform.parent = GameObject.Find("Heads").transform;
		HPBar.transform.localScale = new Vector3(0.5f,0.5f,1.0f);
		HPBar.transform.localPosition = new Vector3(-70,-75,0);
		
		_hpBar=HPBar.GetComponent<HeroHPBar>();
		// The head gets the cooldown and skill type so it can show the skill timer that
		// SkillStartCoolDown restarts.
		_hpBar.SetHead(heroID,skillCD,gameObject,_skillType);
		if(isLendHero){
			_hpBar.FriendIconOn();
		}
		//fullHP
		HPBar.SendMessage("FullHP");
		
		//initialize
		_hpBar.InitializeHead(positionNum);
		
		
		
		//手临时血条
		_hpBar2=HPBar2.GetComponent<HPBar>();
		_hpBar2.Ini(transform);
		// The floating bar starts transparent and inactive; GoAttack activates it, Attack makes it
		// visible, AttackEnd hides it again.
		HPBar2.GetComponent<UIPanel>().alpha = 0f;
		NGUITools.SetActive(HPBar2, false);
		
		SetBlood(1f);
	}
	
	//movement & control ==================================
	public void UpdateSmoothedMovementSpeed (){
		if(!isDie){
			_movementState.zSpeed = -transform.position.z ;
			_movementState.moveSpeed = GameSceneSetting.RunSpeed;
		}else{
			_movementState.moveSpeed = 0;
		}
	}
	
	/// <summary>
	/// Consumes one queued jump per call, first jump taking precedence; both request flags are
	/// cleared either way, so a double-jump request made in the same step as a jump is dropped.
	/// </summary>
	public void ApplyJump (){
		if(jump) {//FIRST JUMP
			Debuger.Log("Hero"+heroID+"apply jump");
			_movementState.landTime = 0;
			// Resetting holdFallenTime re-enables the short hold at Princess.curY for this jump's
			// descent.
			holdFallenTime = 0;
			touchGround = false;
			
			//jump sound
			if(heroID == 0 && Random.Range(0,3) == 0){
				pre_atks1.pitch = 1.0f;
				pre_atks1.Play();
			}
			
			jump = false;
			doubleJump = false;
			
			//first jump animation
			_animation.Play("jump1");
			
			// Jumping from any state restarts the rise at the full first-jump speed, including
			// mid-air after an earlier jump.
			_movementState.verticalSpeed = CalculateJumpVerticalSpeed(GameSceneSetting.JumpHeight);
			_characterState = BasicHero.CharacterState.Jumping;			
			
			//JumpScore
			if(!GameStateManager.isTest && heroID == 0 && GameStateManager.hasJumpScore){
				GameMenuManager.SharedInstance.AddScore(GameStateManager.jumpScore);
			}
		}else if(doubleJump) {//SECOND JUMP
			Debuger.Log("Hero"+heroID+"apply doublejump");
			_movementState.landTime = 0;
			
			//doublejump soud
			if(heroID == 0 && Random.Range(0,3) == 0){
				pre_atks1.pitch = 1.2f;
				pre_atks1.Play();
			}
			
			jump = false;
			doubleJump = false;
			
			_characterState = BasicHero.CharacterState.DoubleJumping;
			
			_animation["jump2"].speed = 1;
			_animation.Play("jump2");
			
			// Same formula as the first jump with DoubleJumpHeight.
			_movementState.verticalSpeed = CalculateJumpVerticalSpeed(GameSceneSetting.DoubleJumpHeight);
			
			if(!GameStateManager.isTest && heroID == 0){
				// Counts the princess's double jumps for endless-mode tasks.
				EndlessModeTaskManager.SharedInstance.DoDoubleJump();
			
			//JumpScore
				if(GameStateManager.hasJumpScore){
					GameMenuManager.SharedInstance.AddScore(GameStateManager.jumpScore);
				}
			}
		}
	}
	
	// 重力在跳跃上升过程和下落过程会有所不同///////////////////////////////////////////
	public void ApplyGravity (){
		if(IsGrounded()) {
			if(_movementState.isLanding){
				_movementState.isLanding = false;
			}
			_movementState.verticalSpeed = 0f;
			// Uses the weak setter so landing does not cancel an attack, bounce or slide.
			SetWeakCharacterState(BasicHero.CharacterState.Running);
			
			// Runs once per landing: holdFallenTime = 10 exceeds the 0.2 s limit, so no hold
			// happens until the next first jump.
			if(!isDie && !touchGround){
				touchGround = true;
				_movementState.landTime = 0;
				holdFallenTime = 10f;
			}
		}else if(Mathf.Abs(_movementState.verticalSpeed) < 0.8f){//极点要放慢速度
			
			// A descending companion that reaches the princess's running height while she is not
			// fallen is pinned there for up to holdFallenTimeLimit, so small timing gaps don't
			// drop it below the formation.
			if(heroID != 0 && _movementState.verticalSpeed <=0){//公主之外
				if(transform.position.y <= Princess.curY && Princess.SharedInstance._characterState != BasicHero.CharacterState.isFallen){
					if(transform.position.y <= Princess.SharedInstance.transform.position.y && holdFallenTime < holdFallenTimeLimit){
						holdFallenTime += Time.deltaTime;
						transform.position = new Vector3(transform.position.x,Princess.curY,transform.position.z);
						_animation.CrossFade("run");
						// Returning skips the gravity step, so vertical speed is frozen while
						// pinned.
						return;
					}
				}
			}

			// Half gravity near the apex; example: with gravity 20 it takes 0.16 s to go from +0.8
			// to -0.8 instead of 0.08 s.
			_movementState.verticalSpeed -= 0.5f * GameSceneSetting.GlobalGravity * Time.deltaTime;
		}else if (_movementState.verticalSpeed > 0){
			_movementState.verticalSpeed -= GameSceneSetting.GravityMulti * GameSceneSetting.GlobalGravity * Time.deltaTime;
		}else{//落地 ///////////////////////////////////////////////////////////////////////////
			bool holding = false;
			if(heroID != 0 && _movementState.verticalSpeed <=0){//公主之外
				if(transform.position.y <= Princess.curY && Princess.SharedInstance._characterState != BasicHero.CharacterState.isFallen){
					// Same hold as in the apex branch; here the flag also skips gravity, but
					// landing bookkeeping below still runs.
					if(transform.position.y <= Princess.SharedInstance.gameObject.transform.position.y && holdFallenTime < holdFallenTimeLimit){
						holdFallenTime += Time.deltaTime;
						transform.position = new Vector3(transform.position.x,Princess.curY,transform.position.z);
						_animation.CrossFade("run");
						
						holding = true;
					}
				}
			}
			
			if(!holding){
				_movementState.verticalSpeed -= GameSceneSetting.GlobalGravity * Time.deltaTime;
			}
			
			
			// isLanding marks one falling phase; the "land" clip starts only once per fall and
			// only if the state is still Running.
			if(!_movementState.isLanding){
				_movementState.isLanding = true;
				
				if(_characterState == BasicHero.CharacterState.Running){
					_animation.Play("land");
				}
			}
			
			_movementState.landTime += Time.deltaTime;
			// Falling longer than landTimeLimit (1 s) counts as falling off the course.
			if((_movementState.landTime > landTimeLimit)){
				Fallen ();
			}
		}	
	}
	
	/// <summary>
	/// v = sqrt(2·h·g·m) is the launch speed that comes to rest at height h under constant
	/// deceleration g·m; example: h = 2, g = 20, m = 1 gives sqrt(80) ≈ 8.94. The half-gravity apex
	/// band makes the real peak a little higher.
	/// </summary>
	public float CalculateJumpVerticalSpeed ( float targetJumpHeight  ){
		// from the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt(2 * targetJumpHeight * GameSceneSetting.GravityMulti * GameSceneSetting.GlobalGravity);
	}
	
	/// <summary>
	/// Reads the flags from the last controller.Move, so it reflects the previous ApplyPhysics
	/// step.
	/// </summary>
	public bool IsGrounded (){
		return (collisionFlags & CollisionFlags.Below) != 0;
	}
	
	//movement control=======================================
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected void Update () {
		//shield control
		if(!isDie && GameStateManager.gameStarted && !GameStateManager.isPlayingSuperSkill){
			if(shieldOn){
				if(shieldTime > 0){
					shieldTime -= Time.deltaTime;
				}else{
					shieldOn = false;
					ShieldEffectOff();
				}
			}
			if(superShieldOn){
				if(superShieldTime > 0){
					superShieldTime -= Time.deltaTime;
				}else{
					superShieldOn = false;
					SuperShieldEffectOff();
				}
			}
			
			//Artifact effect
			if(!GameStateManager.isTest && heroID == 0 && _heroInfo.Artifact != null && _heroInfo.Artifact.IsUnlocked){
				// Applies the princess's artifact buff when her HP drops below half and removes it
				// at half or above, using GameStateManager.princessArtifactBuffOn to tell which
				// side it is on.
				if(!GameStateManager.princessArtifactBuffOn && (curHP/maxHP) < 0.5f){
					//add effect
					float artfValue = ( (float) _heroInfo.Artifact.SkillCurrentValue) / 100f;
					HeroSkillManager.SharedInstance.ArtifactEffect(heroID,artfValue);
				}else if(GameStateManager.princessArtifactBuffOn && (curHP/maxHP) >= 0.5f){
					//unload effect
					float artfValue = ( (float) _heroInfo.Artifact.SkillCurrentValue) / 100f;
					HeroSkillManager.SharedInstance.ArtifactEffectEnd(heroID,artfValue);
				}
			}
			
			
			
			
			//reborn skill
			if((Mathf.Abs(heroID) == 16 && rebornSkillOn) && !GameStateManager.heroRebornEffectOn){
				rebornSkillOn = false;
				SkillEffect();
			}
			
			//regen
			if(curHP < maxHP && (regeRate + GameStateManager.teamRegeRate) > 0){
				curHP += (regeRate + GameStateManager.teamRegeRate)*Time.deltaTime;
				SetBlood(curHP/maxHP);
			}
			
			//公主 摔倒 直接 进入Fallen 状态
			if(Princess._teamState == Princess.TeamState.Fallen){
				applyPhysic = false;
			}else if(_characterState == BasicHero.CharacterState.Running){//行进
				applyPhysic =true;
				
				// "run" is not forced over the landing, birth, skill or hurt clips.
				if(!_movementState.isLanding && !isBorn && !_animation.IsPlaying("skill") && !_animation.IsPlaying("hurt")){
					_animation.CrossFade("run");
				}
				
				//autoSkill
				if(_skillType == SkillType.DirectAutoSkill && isAutoSkillReady){
					StartAutoSkill();
				}
				
			}else if(_characterState == BasicHero.CharacterState.Standing){//并排静止
				applyPhysic = false;
				
				if(!isBorn && !isHurt && !_animation.IsPlaying("skill")){
					_animation.CrossFade("stand");
				}
				
			}else if(_characterState == BasicHero.CharacterState.Jumping){//跳跃
				applyPhysic =true;
				
			}else if(_characterState == BasicHero.CharacterState.DoubleJumping){//双跳
				applyPhysic =true;
				
			}else if(_characterState == BasicHero.CharacterState.Bouncing){//处于跳跃弹射中
				// Bounce movement comes from iTween, so physics stays off; the bounce ends early
				// when ground is found under the hero.
				applyPhysic = false;
				//检测落地结束BOUNCE
				if(bouncingDetectGround){
					RaycastHit hit = new RaycastHit();
	    			// Only layer 9 counts: the ray starts 0.65 above the pivot and runs 0.6 down,
	    			// so it hits ground surfaces between 0.05 and 0.65 above the feet.
	    			int layerMask =  1<<9;
	    			if (Physics.Raycast(transform.position + new Vector3(0,0.65f,0), Vector3.down, out hit, 0.6f, layerMask) && hit.collider.gameObject.layer == 9) 
					{
						Debuger.Log("Hero"+heroID+"Bouncing hit ground"+hit.collider.transform.gameObject.name +"curY = "+transform.position.y);
						StopBouncing();
					}
				}
				
			}else{
				applyPhysic = false;
			}
		}
	}
	
	/// <summary>
	/// Order matters: speeds, then the jump impulse, then the move, then gravity using the
	/// collision flags from that move.
	/// </summary>
	public void ApplyPhysics(){
		//Update Movement And Rotation
		UpdateSmoothedMovementSpeed();
	
		//Apply Jump
		ApplyJump();
		
		// x advances at RunSpeed, z eases toward 0 and y follows the vertical speed; scaling by
		// deltaTime turns per-second speeds into this frame's displacement.
		Vector3 velocity = new Vector3(1*_movementState.moveSpeed,0f,_movementState.zSpeed) + new Vector3(0,_movementState.verticalSpeed,0);
		velocity *= Time.deltaTime;
		
		//Moving
		CharacterController controller = GetComponent<CharacterController>();
		collisionFlags = controller.Move(velocity);
		
		//Apply Gravity
		ApplyGravity();
	}
	
	//move Event
	public void Jump(){
		Debuger.Log("Hero"+heroID+"Jump Event current state = "+_characterState.ToString());
		if((_characterState == BasicHero.CharacterState.Jumping || _characterState == BasicHero.CharacterState.Running || _characterState == BasicHero.CharacterState.DoubleJumping )
			|| ((_characterState == BasicHero.CharacterState.Forming || _characterState == BasicHero.CharacterState.Standing) && Princess._teamState == Princess.TeamState.Normal)){
			Debuger.Log("Hero"+heroID+"jump");
			jump = true;
		}
	}
	
	/// <summary>
	/// Same gating as Jump; the request is used only if no first-jump request is pending in the
	/// same step.
	/// </summary>
	public void DoubleJump(){
		Debuger.Log("Hero"+heroID+"DoubleJump Event current state = "+_characterState.ToString());
		if((_characterState == BasicHero.CharacterState.Jumping || _characterState == BasicHero.CharacterState.Running || _characterState == BasicHero.CharacterState.DoubleJumping)
			|| ((_characterState == BasicHero.CharacterState.Forming || _characterState == BasicHero.CharacterState.Standing) && Princess._teamState == Princess.TeamState.Normal)){
			Debuger.Log("Hero"+heroID+"doublejump");
			doubleJump = true;
		}
	}
	
	/// <summary>
	/// Resets fall bookkeeping and damages by a share of max HP before entering isFallen, because
	/// HurtWithPercentage refuses damage once the state is isFallen.
	/// </summary>
	public void Fallen(){
		Debuger.Log("Hero "+heroID+"FallenlandTime = "+_movementState.landTime);
		touchGround = false;
		_movementState.verticalSpeed = 0;
		_movementState.isLanding = false;
		_movementState.landTime = 0;
		_animation.Stop();
		
		HurtWithPercentage(ObstructsInfo.damageLevel3);
		
		_characterState = BasicHero.CharacterState.isFallen;
		
		if(heroID !=  0){
			// Companions try to return to formation after 0.1 s.
			Invoke("FallenCheck",0.1f);
		}else{//princeSkill
			fallenTrigger = true;
			// The princess is dropped 5 units below the running height at lane z = 0 and
			// fallenTrigger is raised for the princess skill.
			transform.position = new Vector3(transform.position.x,Princess.curY - 5,0);
			
			//task endless
			EndlessModeTaskManager.SharedInstance.DropDown();
		}
	}
	
	/// <summary>
	/// Puts the companion at its formation marker (scene object "f0p" plus positionNum, shifted
	/// 0.53 back in x), but only while the princess is alive and running; otherwise it stays
	/// isFallen.
	/// </summary>
	private void FallenCheck(){
		if(!Princess.SharedInstance.isDie && Princess.SharedInstance._characterState == BasicHero.CharacterState.Running){
			Debuger.Log("Back to position from fallen");
			Transform transposition = GameObject.Find("f0p"+positionNum).transform;
			transform.position = transposition.position + new Vector3(-0.53f,0,0);
			_characterState = BasicHero.CharacterState.Running;
		}
	}

	private void AfterFallen(){
		_characterState = BasicHero.CharacterState.Running;
	}
	
	/// <summary>
	/// Stops any running Attack, takes the target's fight distance from whichever monster component
	/// it has (keeping the old fightDis if it has neither), then tweens into a lane slot; the
	/// target must not be null, since GetComponent runs before the tag check.
	/// </summary>
	public void GoAttack(GameObject tar) {
		Debuger.Log("H"+heroID+"go attack");
		StopCoroutine("Attack");
		attackTarget = tar;
		
		//attack calculate distance
		if(attackTarget.GetComponent<BaseMonster>() != null){
			fightDis =attackTarget.GetComponent<BaseMonster>().fightDistance;
		}else if(attackTarget.GetComponent<BaseDungeonMonster>() != null){
			fightDis =attackTarget.GetComponent<BaseDungeonMonster>().fightDistance;
		}
		
		if (attackTarget && attackTarget.tag.Equals("Alive"))
		{	
			// Vertical motion is cleared because the tween, not gravity, now positions the hero.
			_movementState.verticalSpeed =0f;
			touchGround = true;
			_characterState = BasicHero.CharacterState.GroundAtking;
			//临时血条
			NGUITools.SetActive(HPBar2, true);
			SetBlood(curHP/maxHP);
			
			_animation["run"].speed = 1.3f;
			_animation.Play("run");
			
			Debuger.Log("H"+heroID+"normal go attack melee count = "+GameHeroManager.meleeCount);
			
			iTween.Stop(gameObject);
			if(_attackType == AttackType.Ranged){
				
				// A ranged hero at slot 1 with no melee heroes left takes the front spot at
				// fightDis.
				if(GameHeroManager.meleeCount < 1 && positionNum == 1){
					//一号为仅存的远程
					iTween.MoveTo(gameObject,iTween.Hash("x",attackTarget.transform.position.x - fightDis,"y",attackTarget.transform.position.y
														,"z",0.3f - 0.6f*positionNum,
													"speed",9,"easetype","linear","delay",0.05f*positionNum,"oncomplete","GoAttackEnd"));
				}else{
					// Ranged lane z: with rangedCount 2 and positionNum 1 it is 0.6·(1 - 0.5) - 0
					// = 0.3; the delay of 0.05 s per slot staggers departures.
					iTween.MoveTo(gameObject,iTween.Hash("x",attackTarget.transform.position.x - attackRange,"y",attackTarget.transform.position.y
														,"z",0.6f * (GameHeroManager.rangedCount/2f - 0.5f) - 0.6f*(positionNum-1),
								"speed",9,"easetype","linear","delay",0.05f*positionNum,"oncomplete","GoAttackEnd"));
				}

			}else{
				// Melee lane z = 0.6·(meleeCount/2 - 0.5) - 0.6·positionNum; example: meleeCount
				// 3, slot 1 gives 0.6 - 0.6 = 0. Slot 0 starts without delay.
				if(positionNum == 0){
					iTween.MoveTo(gameObject,iTween.Hash("x",attackTarget.transform.position.x - fightDis,"y",attackTarget.transform.position.y
													,"z",0.6f*(GameHeroManager.meleeCount/2f - 0.5f) - 0.6f*positionNum,
													"speed",9,"easetype","linear","oncomplete","GoAttackEnd"));
				}else{
					iTween.MoveTo(gameObject,iTween.Hash("x",attackTarget.transform.position.x - fightDis,"y",attackTarget.transform.position.y,"z",0.6f*(GameHeroManager.meleeCount/2f - 0.5f) - 0.6f*positionNum,
										"speed",9,"easetype","linear","delay",0.05f*positionNum,"oncomplete","GoAttackEnd"));
				}
				Debuger.Log("melee count = "+GameHeroManager.meleeCount);
			}
		}		
	}
	
	/// <summary>
	/// Tween completion callback: faces the target and starts Attack by name, which lets
	/// StopCoroutine("Attack") stop it later.
	/// </summary>
	private void GoAttackEnd(){
		Debuger.Log("H"+heroID+"go attack end");
		
		if(attackTarget){
			transform.LookAt(attackTarget.transform.position);
			_animation["run"].speed = 1f;
			StartCoroutine("Attack");
		}
	}
	
	
	/// <summary>
	/// Each cycle snaps to the lane slot (the target may have moved), plays a swing, waits 0.3 s,
	/// applies damage only if the target is still alive and this hero is alive, then waits the rest
	/// of attackInterval. When the loop ends the hero goes back to Running.
	/// </summary>
	public IEnumerator Attack() {
		Debuger.Log("H"+heroID+"attackTarget"+attackTarget.name);
		HPBar2.GetComponent<UIPanel>().alpha = 1;
		while(attackTarget && (attackTarget.tag.Equals("Alive") && !isDie))
		{
			if(_attackType == AttackType.Ranged){
				
				if(GameHeroManager.meleeCount < 1 && positionNum == 1){//特殊情况1号为仅存的远程
					transform.position = new Vector3(attackTarget.transform.position.x - fightDis,attackTarget.transform.position.y,
					0.6f * ((GameHeroManager.rangedCount+1)/2f - 0.5f) - 0.6f*positionNum);
				}else{
					// In this branch ranged slots are counted after the melee heroes, hence
					// positionNum - meleeCount in the lane offset.
					transform.position = new Vector3(attackTarget.transform.position.x - attackRange,attackTarget.transform.position.y,
				 		0.6f * (GameHeroManager.rangedCount/2f - 0.5f) - 0.6f*(positionNum - GameHeroManager.meleeCount));
				}
			}else{
				transform.position = new Vector3(attackTarget.transform.position.x - fightDis,attackTarget.transform.position.y,
					0.6f*(GameHeroManager.meleeCount/2f - 0.5f) - 0.6f*positionNum);
			}
			_atkClipState.speed = 1f;
			
			if(atkCount%3 == 0){
				_animation.Play("atk2");
			}else{
				_animation.Play("atk1");
			}
			
			atkCount++;
			
			// A one-in-three chance of a pre-attack sound, at half volume, alternating sources by
			// atkCount parity.
			if(Random.Range(0,3) == 0){
				if(atkCount%2 == 0){
					pre_atks1.volume = 0.5f;
					pre_atks1.Play();
				}else{
					pre_atks2.volume = 0.5f;
					pre_atks2.Play();
				}
			}
			
			yield return new WaitForSeconds(0.3f);
			
			if(_attackType == AttackType.Ranged){
				if(attackTarget && attackTarget.tag.Equals("Alive") && !isDie){
					RangedAttackEffect();
				}
			}else{
				if(attackTarget && attackTarget.tag.Equals("Alive") && !isDie){
					MeleeAttackEffect();
				}
			}
			
			yield return new WaitForSeconds(attackInterval - 0.3f);
		}
		_characterState = BasicHero.CharacterState.Running;
	}
	
	/// <summary>
	/// Damage = curDamage × attack rate, where the rate is the hero type's team rate plus
	/// teamAtkRate (1 in test mode); an endless-mode buff multiplies again. Example: curDamage 50,
	/// rates summing to 1.2 → 60, with buff effect 0.5 → 90. Life steal is based on the dealt
	/// amount before the target's defences.
	/// </summary>
	private void MeleeAttackEffect(){
		bool atkSoundOn = true;
		
		float heroAtkRate = 1f;//HeroType Attack Bonus
		if(!GameStateManager.isTest){
			switch(_heroInfo.HeroType){
				case HeroType.Arch:
					heroAtkRate = GameStateManager.acherTeamAtkRate + GameStateManager.teamAtkRate;
					break;
				case HeroType.Mage:
					heroAtkRate = GameStateManager.mageTeamAtkRate + GameStateManager.teamAtkRate;
					break;
				case HeroType.Priest:
					heroAtkRate = GameStateManager.priestTeamAtkRate + GameStateManager.teamAtkRate;
					break;
				case HeroType.Warrior:
					heroAtkRate = GameStateManager.warriorTeamAtkRate + GameStateManager.teamAtkRate;
					break;
				default:
					heroAtkRate = GameStateManager.teamAtkRate;
					break;
			}
		}
		
		float heroDamage = curDamage * heroAtkRate;//基础伤害* 加成
		if((int)GameStateManager.curGameMode == 0 && EndlessModeTaskManager.SharedInstance.CurrentBuffNum > 0){
			//是无尽模式并有BUFF
			float buffBonus = 1f + EndlessModeTaskManager.SharedInstance.CurrentBuffEffect;
			heroDamage = heroDamage * buffBonus;
		}
		// The target applies the damage through its own "Hurt" handler.
		attackTarget.SendMessage("Hurt",heroDamage);
		LifeStealEffect(heroDamage);
		if(atkSoundOn){
			if(Random.Range(0,2) ==0){
				atks.volume = baseAtkVolume / 2;
			}else{
				atks.volume = baseAtkVolume;
			}
			atks.Play();
		}
		
	}
	
	/// <summary>
	/// Spawns a bullet at arrowT carrying the damage and the target. For hero 4 a ready auto skill
	/// adds one extra shot 0.2 s later; that second call finds the flag cleared, so it cannot
	/// chain.
	/// </summary>
	private void RangedAttackEffect(){
		if(Random.Range(0,2) == 0){
			atks.volume = baseAtkVolume / 2;
		}else{
			atks.volume = baseAtkVolume;
		}
		atks.Play();
		//发射子弹
		GameObject _bullet = (GameObject)Instantiate(bullet,arrowT.position,Quaternion.identity);
		float dama = GetArrowDamage();
		_bullet.SendMessage("SetDamage",dama);
		_bullet.SendMessage("StartMove",attackTarget);
		LifeStealEffect(dama);
		
		int heroIDAbs = Mathf.Abs(heroID);
		
		if(heroIDAbs == 4){//double atk
			if(isAutoSkillReady){
				isAutoSkillReady = false;
				FlashEffect();
				Invoke("RangedAttackEffect",0.2f);
				_hpBar.SkillStartCoolDown();
				Debuger.Log("double atk");
			}
		}
	}
	
	/// <summary>
	/// Unlike MeleeAttackEffect there is no default case, so an unlisted hero type keeps a rate of
	/// 1, and the product is truncated to an int before the endless buff (33.7 becomes 33).
	/// </summary>
	private float GetArrowDamage(){
		float heroAtkRate = 1f;//HeroType Attack Bonus
		if(!GameStateManager.isTest){
			switch(_heroInfo.HeroType){
				case HeroType.Arch:
					heroAtkRate = GameStateManager.acherTeamAtkRate + GameStateManager.teamAtkRate;
					break;
				case HeroType.Mage:
					heroAtkRate = GameStateManager.mageTeamAtkRate + GameStateManager.teamAtkRate;
					break;
				case HeroType.Priest:
					heroAtkRate = GameStateManager.priestTeamAtkRate + GameStateManager.teamAtkRate;
					break;
				case HeroType.Warrior:
					heroAtkRate = GameStateManager.warriorTeamAtkRate + GameStateManager.teamAtkRate;
					break;
			}
		}
		
		float dama = (int)(curDamage * heroAtkRate);
		if((int)GameStateManager.curGameMode == 0 && EndlessModeTaskManager.SharedInstance.CurrentBuffNum > 0){
			//是无尽模式并有BUFF
			float buffBonus = 1f + EndlessModeTaskManager.SharedInstance.CurrentBuffEffect;
			dama = dama * buffBonus;
		}
		return dama;
	}
	
	/// <summary>
	/// Leaves the fight: hides the floating bar, stops the attack loop, faces forward, drops the
	/// target and raises attackEnd.
	/// </summary>
	public void AttackEnd(){
		Debuger.Log("Melee"+heroID+"Start to stop corouting");
		//临时血条
		HPBar2.GetComponent<UIPanel>().alpha = 0f;
		NGUITools.SetActive(HPBar2, false);
		
		StopCoroutine("Attack");
		_characterState = BasicHero.CharacterState.Running;
		transform.eulerAngles = new Vector3(0,90,0);
		attackTarget = null;
		
		attackEnd = true;
		Debuger.Log("Melee"+heroID+"attack end");
	}
	
	private void FightVictory(){
		vics.Play();	
	}
	
	/// <summary>
	/// Heals by a truncated share of the damage, using the hero's own rate plus the team rate;
	/// example: 45 damage at 0.1 heals 4. The effect spawns even when AddBlood ignores the heal
	/// because HP is full.
	/// </summary>
	private void LifeStealEffect(float dama){//方便测试
		float lifeStealRate = myLifeStealRate + GameStateManager.teamLifeStealRate;
		if(lifeStealRate > 0){
			int lifeSteal = (int)(dama * lifeStealRate);
			AddBlood(lifeSteal);
			GameObject lifeTrans = (GameObject)Instantiate(stealLifeFx,transform.position + new Vector3(0,0.6f,0), Quaternion.identity);
			lifeTrans.transform.parent = transform;
		}
	}
	
	/// <summary>
	/// Attacks without moving while the target is alive and not more than 0.5 behind in x; the
	/// state is restored to Standing only if nothing else changed it meanwhile.
	/// </summary>
	public IEnumerator StandAttack(GameObject tar) {//stand attack对 Jumping 无反映！
		Debuger.Log("Hero"+heroID+"Start to StandAttack");
		_characterState = BasicHero.CharacterState.StandAtking;
		attackTarget = tar;	
		while(_characterState == BasicHero.CharacterState.StandAtking && attackTarget && attackTarget.tag.Equals("Alive") && (transform.position.x - attackTarget.transform.position.x < 0.5f) && !isDie){
			if(atkCount%3 == 0){
				_animation.Play("atk2");
			}else{
				_animation.Play("atk1");
			}
			_animation.PlayQueued("stand");
			
			//音效
			atks.Play();
			
			atkCount++;
			
			if(atkCount%2 == 0){
				pre_atks1.Play();
			}else{
				pre_atks2.Play();
			}
			
			yield return new WaitForSeconds(0.2f);
			
			if(attackTarget && attackTarget.tag.Equals("Alive")){
				if((transform.position.x - attackTarget.transform.position.x < 0.5f) && !isDie){
					StandAttackEffect();
					// The rest of the interval is waited only after a landed hit; otherwise the
					// loop condition is checked again at once.
					yield return new WaitForSeconds(attackInterval - 0.2f);
				}
			}
		}
		
		isStandAttacking = false;
		
		if(_characterState == BasicHero.CharacterState.StandAtking){
			_characterState = BasicHero.CharacterState.Standing;
		}
	}
	
	/// <summary>
	/// Bullet damage is raw curDamage, with no attack-rate or endless-mode scaling; hero 4's extra
	/// shot follows after 0.1 s.
	/// </summary>
	private void StandAttackEffect(){
		GameObject _bullet = (GameObject)Instantiate(bullet,arrowT.position,Quaternion.identity);
		float dama = curDamage;
		_bullet.SendMessage("SetDamage",dama);
		_bullet.SendMessage("StartMove",attackTarget);
		LifeStealEffect(dama);
		
		int heroIDAbs = Mathf.Abs(heroID);
		
		if(heroIDAbs == 4){//double atk
			if(isAutoSkillReady){
				isAutoSkillReady = false;
				FlashEffect();
				Invoke("StandAttackEffect",0.1f);
				_hpBar.SkillStartCoolDown();
				Debuger.Log("double atk");
			}
		}
	}
	
	/// <summary>
	/// A companion still forming joins only once the princess is bouncing. The path is followed at
	/// a fixed tween speed of 24; speed only sets the bounce clip's playback.
	/// </summary>
	public void StartBouncing(Transform[] path,float speed){//在MovementState Bouncing参数的控制中
		if(heroID != 0 && _characterState == BasicHero.CharacterState.Forming && Princess.SharedInstance._characterState != BasicHero.CharacterState.Bouncing){
			return;
		}
		_characterState = BasicHero.CharacterState.Bouncing;
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject,iTween.Hash("path",path,"speed",24,"easetype","linear","movetopath",false
			,"oncomplete","BouncingEnd","ignoretimescale",false));
		
		//动画
		BouncingAnimation(speed);
		Invoke("BouncingDetectGround",0.3f);
	}
	
	private void BouncingAnimation(float speed){
		_animation["bounce"].speed = speed;
		_animation.Play("bounce");
	}
	
	private void BouncingDetectGround(){
		bouncingDetectGround = true;
	}
	
	/// <summary>
	/// Called as the tween's oncomplete or by StopBouncing; it clears jump requests and landing
	/// time so the hero resumes running cleanly, and raises bounceEnd.
	/// </summary>
	public void BouncingEnd(){
		_movementState.landTime =0;
		bouncingDetectGround = false;
		jump = false;
		doubleJump = false;
		touchGround = false;
		_characterState = BasicHero.CharacterState.Running;
		bounceEnd = true;
	}
	
	/// <summary>
	/// Ends the bounce early on ground contact; the state check keeps it from running twice.
	/// </summary>
	private void StopBouncing(){
		if(_characterState == BasicHero.CharacterState.Bouncing){
			iTween.Stop(gameObject);
			BouncingEnd();
		}
	}
	
	/// <summary>
	/// Follows the slide path at speed 16, facing along it; for the princess the camera zooms out
	/// until SlidingEnd.
	/// </summary>
	public void StartSliding(Transform[] path){
		_characterState = BasicHero.CharacterState.Sliding;
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject,iTween.Hash("path",path,"orienttopath",true,"movetopath",false
			,"looktime",0.1f,"speed",16f,"easetype","linear"
			,"oncomplete","SlidingEnd","ignoretimescale",false));
		
		if(heroID == 0){
			GameMainCamera.SharedInstance.ZoomOut();
		}
		
		_animation.Play("slide");
	}
	
	private void SlidingEnd(){
		jump = false;
		doubleJump = false;
		_characterState = BasicHero.CharacterState.Running;
		transform.eulerAngles = new Vector3(0,90,0);
		
		if(heroID == 0){
			GameMainCamera.SharedInstance.StopZoomOut();
		}
	}
	
	/// <summary>
	/// Ratios above 1 are capped; the floating bar updates only during a ground attack while it is
	/// active.
	/// </summary>
	public void SetBlood(float b){
		if(b > 1.0f){
			b = 1.0f;
		}
		
		if(HPBar){
			_hpBar.SetHP(b);
			
			if(_characterState == BasicHero.CharacterState.GroundAtking && HPBar2.activeSelf){
				_hpBar2.SetBlood(b);
			}
		}
	}
	
	/// <summary>
	/// Dead or full-HP heroes get nothing, not even a label; the label receives -d, the amount with
	/// its sign flipped, and HP is capped at maxHP.
	/// </summary>
	private void AddBlood(float d){
		if(!isDie){
			if(curHP == maxHP){
				return;
			}
			Debuger.Log("Hero"+heroID+" Add Blood"+d);
			GameObject healLabel = (GameObject)Instantiate(healL,transform.position+new Vector3(0,0.8f,0),Quaternion.identity);
			healLabel.SendMessage("SetL",-d);
			
			curHP += d;
			if(curHP > maxHP){
				curHP = maxHP;
			}
			
			SetBlood(curHP/maxHP);
		}
	}
	
	public void FullBlood(){
		curHP = maxHP;
		SetBlood(curHP/maxHP);
	}
	
	/// <summary>
	/// Used with curHP/maxHP ratios elsewhere; maxHP starts at 1, so the ratio is defined before
	/// birth.
	/// </summary>
	public float GetHPRate(){
		return curHP/maxHP;
	}
	
	public void HealByAmount(float amount){
		GameObject _healFx = (GameObject)Instantiate(healFx,transform.position+new Vector3(0,.6f,0),Quaternion.identity);
		_healFx.transform.parent = transform;
		
		AddBlood(amount);
	}
	
	public void HealByPercentage(float per){
		GameObject _healFx = (GameObject)Instantiate(healFx,transform.position+new Vector3(0,.6f,0),Quaternion.identity);
		_healFx.transform.parent = transform;
		
		// Heal amount is truncated; example: maxHP 250 at 0.15 heals 37.
		int amount = (int)(maxHP * per);
		AddBlood(amount);
	}
	
	public void LargeHealByPercentage (float per){
		GameObject _healFx = (GameObject)Instantiate(largeHealFx,transform.position+new Vector3(0,.6f,0),Quaternion.identity);
		_healFx.transform.parent = transform;
		
		int amount = (int)(maxHP * per);
		AddBlood(amount);
	}
	
	
	
	/// <summary>
	/// Changes state only if not attacking on the ground, bouncing or sliding, so routine landings
	/// cannot cut those short.
	/// </summary>
	public void SetWeakCharacterState(BasicHero.CharacterState _cState){
		if(_characterState != BasicHero.CharacterState.GroundAtking && _characterState != BasicHero.CharacterState.Bouncing && _characterState != BasicHero.CharacterState.Sliding){
			_characterState = _cState;
		}
	}
	
	//英雄技能
	/// <summary>
	/// 眩晕
	/// </summary>
	/// <param name="lastTime">持续时间</param>
	public void GetStuned(float lastTime){
	}
	
	/// <summary>
	/// 精神冲击
	/// </summary>
	/// <param name="lastTime">持续时间</param>
	public void MindBlasted(float lastTime){
	}
	
	/// <summary>
	/// 缴械
	/// </summary>
	/// <param name="lastTime">持续时间</param>
	public void ShooterDisarmed(float lastTime){
	}
	
	/// <summary>
	/// 不死之治愈
	/// </summary>
	/// <param name="lastTime">持续时间</param>
	public void UnholyHeal(float lastTime){
	}
	
	/// <summary>
	/// 时空膨胀
	/// </summary>
	/// <param name="lastTime">Last time.</param>
	public void TimeExpand(float lastTime){
	}
	
	/// <summary>
	/// 诅咒
	/// </summary>
	/// <param name="lastTime">持续时间</param>
	/// <param name="damageRate">要减少的攻防比例</param>
	public void GetCursed(float lastTime, float damageRate){
	}
	
	/// <summary>
	/// 缓慢死亡
	/// </summary>
	/// <param name="lastTime">持续时间</param>
	/// <param name="damageRate">要减少的攻防比例</param>
	public void SlowDeath(float lastTime, float damageRate){
	}
	
	/// <summary>
	/// 死亡收割
	/// </summary>
	public void DirectDeath(){//即刻死亡
	}
	
	/// <summary>
	/// 奥术领域
	/// </summary>
	public void ArcaneVoid(){
	}
	
	/// <summary>
	/// 减速打击
	/// </summary>
	/// <param name="lastTime">持续时间</param>
	/// <param name="slowRate">减速攻速比例</param>
	public void SlowAttack(float lastTime, float slowRate){
	}
	
	/// <summary>
	/// 削弱
	/// </summary>
	/// <param name="lastTime">持续时间</param>
	/// <param name="weakenRate">扣除的HP上限比</param>
	public void DamageWeaken(float lastTime, float weakenRate){
	}
	
	/// <summary>
	/// 战士的缴械
	/// </summary>
	public void WarriorDisarmed(){
	}
	
	///skill end
	
	///影响界面行为的函数
	//小闪烁特效
	private void FlashEffect(){
		GameObject _fx = (GameObject)Instantiate(flashFx,arrowT.position,Quaternion.identity);
		_fx.transform.parent = arrowT;
	}
	
	//skills
	public void StartPassiveSkill(){
		switch(Mathf.Abs(heroID)){
			case 5:
				GameStateManager.shareDamageEffectOn = true;
				GameStateManager.shareDamageRate = skillMainValue;
				break;
			case 9:
				selfRebornEffectOn = true;
				selfRebornHPAmount = skillMainValue;
				break;
			case 10:
				GameStateManager.teamLifeStealRate += skillMainValue;
				break;
			case 11:
				GameStateManager.monsterHurtRate += skillMainValue;
				break;
			case 16:
				// A negative or lent hero 16 uses the second revival slot, so an owned and a lent
				// hero 16 can each provide one.
				if(heroID == -16 || isLendHero){//IF SPECIALHERO
					GameStateManager.heroRebornEffectOn2 = true;
					GameStateManager.heroRebornHPAmount2 = skillMainValue;
				}else{
					GameStateManager.heroRebornEffectOn = true;
					GameStateManager.heroRebornHPAmount = skillMainValue;
				}
				
				rebornSkillOn = true;
				break;
		}
	}
	
	/// <summary>
	/// Undoes StartPassiveSkill for 5, 10, 11 and 16; hero 9's revival is per instance and needs no
	/// cleanup.
	/// </summary>
	public void StopPassiveSkill(){
		switch(Mathf.Abs(heroID)){
			case 5:
				// A lent hero 5 leaves damage sharing on while an owned hero 5 is still in the
				// party.
				if(heroID == -5 && GameHeroManager.SharedInstance.curHeroIDList.Contains(5) ){
					return;
				}
				GameStateManager.shareDamageEffectOn = false;
				break;
			case 10:
				GameStateManager.teamLifeStealRate -= skillMainValue;
				break;
			case 11:
				GameStateManager.monsterHurtRate -= skillMainValue;
				break;
			case 16:
				if(heroID == -16){
					GameStateManager.heroRebornEffectOn2 = false;
				}else{
					GameStateManager.heroRebornEffectOn = false;
				}
				break;
		}
	}
	
	//special 2 for all
	public void AutoSkillReady(){
		isAutoSkillReady = true;
	}
	
	/// <summary>
	/// Plays the skill clip, applies the effect 0.3 s later to match the animation, and restarts
	/// the head's cooldown.
	/// </summary>
	private void StartAutoSkill(){
		if(_skillType == SkillType.DirectAutoSkill){
			_animation.Play("skill");
			Invoke("AutoSkillEffect",0.3f);
			
			//reset
			_hpBar.SkillStartCoolDown();
			isAutoSkillReady = false;
		}
	}
	
	/// <summary>
	/// Only hero 1 has an auto effect: it drops a number of apples equal to skillMainValue
	/// truncated, except in level mode when levelID is below 1.
	/// </summary>
	private void AutoSkillEffect(){
		int heroIDAbs = Mathf.Abs(heroID);
		if(heroIDAbs == 1){
			//飞苹果
			if(GameStateManager.curGameMode == GameMode.LevelMode && LevelModeResourceManager.levelID < 1){//新手关，不给天上
				return;
			}
			Debuger.Log("Apple Skill");
			skills.Play();
			FlashEffect();
			StartCoroutine(AppleFx((int)skillMainValue));
		}
	}
	
	/// <summary>
	/// Spawns one apple every 0.2 s, 2 units above the princess's running height at lane z = 0.
	/// </summary>
	private IEnumerator AppleFx(int num){
		for(int i = 0;i < num;i++){
			Instantiate(appleFx,new Vector3(transform.position.x,(Princess.curY + 2),0),Quaternion.identity);
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	//===shader control approach
	//skills active
	public void StartActiveSkill(){
		//施法分流程
		if(Mathf.Abs(heroID) > 16){
			SuperSkillStart();
		}else{
			NormalSkillStart();
		}
		_hpBar.SkillStartCoolDown();
	}
	
	/// <summary>
	/// Hero 6's effect applies at once; the others wait 0.3 s so the effect lines up with the skill
	/// clip.
	/// </summary>
	private void NormalSkillStart(){
		if(Mathf.Abs(heroID) == 6){
			pre_atks1.pitch = 1.0f;
			pre_atks1.Play();
			_animation.Play("skill");
			SkillEffect();
		}else{
			pre_atks1.pitch = 1.0f;
			pre_atks1.Play();
			
			_animation.Play("skill");
			Invoke("SkillEffect",0.3f);
		}
	}
	
	/// <summary>
	/// Plays per-hero visuals, then always hands the skill to HeroSkillManager.NormalSkillEffect
	/// with the absolute ID and value.
	/// </summary>
	private void SkillEffect(){
		skills.Play();
		switch(Mathf.Abs(heroID)){
			case 2:
				FlashEffect();
				break;
			case 3:
				// Hero 3 stuns only its current fight target, so the skill has no stun outside a
				// ground attack.
				if(_characterState == BasicHero.CharacterState.GroundAtking){
					if(attackTarget){
						attackTarget.SendMessage("Stuned",skillMainValue);
					}
					_hpBar.SkillStartCoolDown();
				}
				break;
			case 6:
				// Example: skillMainValue 0.5 gives factor 1.5, so attackInterval 0.6 drops to 0.4
				// for 3 s.
				MadEffect(1 + skillMainValue);
				Invoke("MadEffectEnd",3);
				break;
			case 7:
				FlashEffect();
				break;
			case 8:
				//shield
				FlashEffect();
				break;
			case 12:
				FlashEffect();
				
				break;
			case 13:
				FlashEffect();
				break;
			case 14://blast 0.3f 与动画同步
				BlastSkillEffect();
				break;
			case 15:
				BlastSkillEffect();
				break;
			case 16:
				FlashEffect();
				break;
		}
		HeroSkillManager.SharedInstance.NormalSkillEffect(Mathf.Abs(heroID),skillMainValue);
	}
	
	/// <summary>
	/// The blast faces +x; hero 15's blast stays in world space while others follow the hero.
	/// </summary>
	private void BlastSkillEffect(){
		Quaternion leftQ = Quaternion.identity;
		leftQ.eulerAngles = new Vector3(0,90,0);
		GameObject blast = (GameObject)Instantiate(blastSkillFx,arrowT.position + new Vector3(0,0.5f,0),leftQ);
		if(Mathf.Abs(heroID) != 15){
			blast.transform.parent = gameObject.transform;
		}
		blast.SendMessage("SetDamage",skillMainValue);
	}
	
	//special1 for all
	public void TeamSkillEffect(SkillEffectType _seType,float para){//热心肠，马革。。 相关
		switch(_seType){
			case SkillEffectType.Invisible:
				InvisibleEffect();
				break;
			case SkillEffectType.Regeneration:
				RegenerationEffect();
				break;
			case SkillEffectType.LargeHeal:
				LargeHealByPercentage(para);
				break;
			case SkillEffectType.DoubleDamage:
				DoubleDamageEffect(para);
				break;
			case SkillEffectType.AddWarriorHPAmount:
				if(_heroInfo.HeroType == HeroType.Warrior){
					AddHPAmount(para);
				}
				break;
		}
	}
	
	public void TeamSkillEffectEnd(SkillEffectType _seType,float para){
		switch(_seType){
			case SkillEffectType.Invisible:
				InvisibleEffectEnd();
				break;
			case SkillEffectType.Regeneration:
				RegenerationEffectEnd();
				break;
			case SkillEffectType.AddWarriorHPAmount:
				if(_heroInfo.HeroType == HeroType.Warrior){
					RemoveHPAmount(para);
				}
				break;
		}
	}
	
	/// <summary>
	/// Skipped while fighting on the ground unless the princess allows it. Otherwise it retags the
	/// hero "Invisible", so tag checks for "Alive" fail and the HurtWith methods ignore damage
	/// while isInvisible is set.
	/// </summary>
	private void InvisibleEffect(){
		if(_characterState == BasicHero.CharacterState.GroundAtking && !Princess.SharedInstance.canInvisible){//与princess skill相关
			return;
		}
		invisibleTrigger = true;	//与princess skill相关
		
		gameObject.tag = "Invisible";
		GameObject _fx = (GameObject)Instantiate(invisibleFx,transform.position,Quaternion.identity);
		_fx.transform.parent = gameObject.transform;	
		
		isInvisible = true;
	    foreach (Renderer rend in _bodyRenderers) {
	        rend.material = myMaterials[1];
	    }
	}

	/// <summary>
	/// Restores the normal material, the "Alive" tag and the neutral tint that HurtEffect also
	/// uses.
	/// </summary>
	private void InvisibleEffectEnd(){
		gameObject.tag = "Alive";
		isInvisible = false;
	    foreach (Renderer rend in _bodyRenderers) {
	        rend.material = myMaterials[0];
	    }
		mainBody.GetComponent<Renderer>().material.SetColor("_TintColor",new Color(.5f,.5f,.5f,.5f));
	}
	
	//example of buffs
	private void RegenerationEffect(){
		regeBuffInstance = (GameObject)Instantiate(regeBuffFx,transform.position,Quaternion.identity);
		regeBuffInstance.transform.parent = gameObject.transform;
	}
	
	private void RegenerationEffectEnd(){
		Destroy(regeBuffInstance);
	}
	
	private void MadEffect(float para){
		madBuffInstance = (GameObject)Instantiate(madFx,transform.position,Quaternion.identity);
		madBuffInstance.transform.parent = transform;
		//add speed
		madPara = para;
		// Division speeds up attacks; MadEffectEnd multiplies by the stored madPara to restore the
		// interval.
		attackInterval /= madPara;
	}
	
	private void MadEffectEnd(){
		//remove speed
		attackInterval *= madPara;
		Destroy(madBuffInstance);
	}
	
	/// <summary>
	/// The non-null instance blocks duplicates; once Destroy runs, Unity's == reports the destroyed
	/// object as null, so a later call can start the effect again.
	/// </summary>
	private void DoubleDamageEffect(float para){
		if(doubleDamageBuffInstance != null){
			return;
		}
		doubleDamageBuffInstance = (GameObject)Instantiate(madFx,transform.position,Quaternion.identity);
		doubleDamageBuffInstance.transform.parent = transform;
		
		Invoke("DoubleDamageEffectEnd",para);
	}
	
	private void DoubleDamageEffectEnd(){
		Destroy(doubleDamageBuffInstance);
	}
	
	/// <summary>
	/// Keeps the larger of the current and new absorb amounts, resets the timer to lastTime and
	/// creates the visual only once.
	/// </summary>
	public void ShieldEffect(float h,float lastTime){
		if(shieldHP < h){
			shieldHP = h;
		}
		if(!shieldFxInstance){
			shieldFxInstance = (GameObject)Instantiate(shieldFx,transform.position,Quaternion.identity);
			WwwDataManager.LinkShader(shieldFxInstance);
			shieldFxInstance.transform.parent = gameObject.transform;
		}
		shieldTime = lastTime;
		shieldOn = true;
		
	}
	
	/// <summary>
	/// Called when the timer runs out or the pool is used up; clears remaining absorb and plays the
	/// disappear effect.
	/// </summary>
	private void ShieldEffectOff(){
		shieldHP = 0;
		Instantiate(GameFxManager.SharedInstance.GetGameFx("shieldDisapperFx"),transform.position,Quaternion.identity);
		if(shieldFxInstance){
			Destroy(shieldFxInstance);
		}
	}
	
	/// <summary>
	/// While on, ShieldProcess absorbs all damage regardless of amount; the timer resets on every
	/// call.
	/// </summary>
	public void SuperShieldEffect(float lastTime){
		if(!superShieldFxInstance){
			superShieldFxInstance = (GameObject)Instantiate(superShieldFx,transform.position,Quaternion.identity);
			WwwDataManager.LinkShader(superShieldFxInstance);
			superShieldFxInstance.transform.parent = gameObject.transform;
		}
		superShieldTime = lastTime;
		superShieldOn = true;
	}
	
	private void SuperShieldEffectOff(){
		Instantiate(GameFxManager.SharedInstance.GetGameFx("shieldDisapperFx"),transform.position,Quaternion.identity);
		if(superShieldFxInstance){
			Destroy(superShieldFxInstance);
		}
	}
	
	/// <summary>
	/// Slows the game to timeScale 0.05, swaps to the skill cameras, and lifts the hero along the
	/// scene's shared "SkillMovePath" points with a tween that ignores time scale. InvokeRealTime
	/// is used because a plain Invoke of 0.3 s would last 6 real seconds at this scale.
	/// </summary>
	private void SuperSkillStart(){
		GameStateManager.isPlayingSuperSkill = true;
		isPlayingSuperSkill = true;
		Time.timeScale = 0.05f;
		transform.eulerAngles = new Vector3(0,90,0);
		GameObject.Find("BackCamera").GetComponent<Camera>().enabled = true;
		//blackMaskAppear
		GameObject.Find("blackMask").transform.localPosition = new Vector3(0,0,1);
		GameObject.Find("TempMainCamera").GetComponent<Camera>().enabled = true;
		GameObject.Find("Main Camera").GetComponent<Camera>().enabled = false;
		
		
		Transform[] movePath = GameObject.Find("SkillMovePath").GetComponent<iTweenMovePath>().path;
		movePath[0].position = transform.position;
		movePath[1].position = transform.position + new Vector3(0.5f,1f,0);
		movePath[2].position = transform.position + new Vector3(1f,2f,0);
		
		switch(Mathf.Abs(heroID)){
			case 17://量子跳
				// Hero 17 jumps backward if fighting on the ground and forward otherwise, landing
				// at the running height.
				if(_characterState == BasicHero.CharacterState.GroundAtking){
					movePath[1].position = transform.position + new Vector3(-0.5f,1f,0);
					movePath[2].position = new Vector3(transform.position.x - 1,Princess.curY,0);
				}else{
					movePath[1].position = transform.position + new Vector3(1f,1.5f,0);
					movePath[2].position = new Vector3(transform.position.x + 2,Princess.curY,0);
				}
				break;
		}
		
		// Speed 20 × timeScale 0.05 plays the clip at normal real-time pace.
		_animation["jump2"].speed = 20;
		_animation.Play("jump2");
		
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject,iTween.Hash("path",movePath,"time",0.3f,"easetype","easeInOutSine","ignoretimescale",true));
		InvokeRealTime("ProceedSuperSkill",0.3f);
	}
	
	private void ProceedSuperSkill(){
		StartCoroutine("SuperSkill");
	}
	
	//驱动传与插入时间set
	private IEnumerator SuperSkill(){
		//停止一般动作
		if(_characterState == BasicHero.CharacterState.GroundAtking){
			// The attack loop is stopped by name so it does not run during the sequence.
			StopCoroutine("Attack");
		}
		
		transform.FindChild("_sounds/ultis").GetComponent<AudioSource>().Play();
		switch(Mathf.Abs(heroID)){
			case 17://量子跳
				Instantiate(utraFx1,transform.position + new Vector3(0.1f,1f,-0.4f),Quaternion.identity);
				break;
		}
		
		//Fx
		_animation["ulti1"].speed = 20;
		_animation.Play("ulti1");
		yield return new WaitForSeconds(0.02f);
		
		switch(Mathf.Abs(heroID)){
			case 18://火神
				Instantiate(utraFx1,transform.position + new Vector3(0f,0.7f,0),Quaternion.identity);
				break;
			case 19://召唤龙
				Instantiate(utraFx1,transform.position + new Vector3(0f,1.5f,0),Quaternion.identity);
				break;
			case 20://音波尖啸
				Instantiate(utraFx1,transform.position + new Vector3(0f,0.9f,0),Quaternion.identity);
				break;
		}
		
		//Ani control
		yield return new WaitForSeconds(0.03f);
		
		_animation["ulti2"].speed = 20;
		_animation.Play("ulti2");
		yield return new WaitForSeconds(0.0105f);
		
		//mask visible off
		GameObject.Find("blackMask").transform.localPosition = new Vector3(0,0,-5);
		GameObject.Find("Main Camera").GetComponent<Camera>().enabled = true;
		GameObject.Find("BackCamera").GetComponent<Camera>().enabled = false;
		GameObject.Find("TempMainCamera").GetComponent<Camera>().enabled = false;
		
		switch(Mathf.Abs(heroID)){
			case 17:
				transform.FindChild("_sounds/ultiEffects").GetComponent<AudioSource>().Play();
				GameMainCamera.SharedInstance.ShakeCamera(0.5f);
				GameObject fx = (GameObject)Instantiate(utraFx2,transform.position + new Vector3(3.5f,0,0),Quaternion.identity);
				//量子效果
				fx.SendMessage("SetDamage",skillMainValue);
				break;
			case 18:
				transform.FindChild("_sounds/ultiEffects").GetComponent<AudioSource>().Play();
				Instantiate(utraFx2,transform.position + new Vector3(0f,0.5f,0),Quaternion.identity);
				break;
			case 20:
				transform.FindChild("_sounds/ultiEffects").GetComponent<AudioSource>().Play();
				HeroSkillManager.SharedInstance.NormalSkillEffect(20,skillMainValue);
				Instantiate(utraFx2,transform.position + new Vector3(0f,1f,0),Quaternion.identity);
				break;
		}
		
		if(Mathf.Abs(heroID) == 19){
			yield return new WaitForSeconds(0.0195f);
		}else{
			yield return new WaitForSeconds(0.0395f);
		}
		
		
		switch(Mathf.Abs(heroID)){
			case 17:
				break;
			case 18:
				H18Fires.SendMessage("FireOn",skillMainValue);
				break;
			case 19:
				Quaternion q = Quaternion.identity;
				q.eulerAngles = new Vector3(0,90,0);
				GameObject dragon = (GameObject)Instantiate(blastSkillFx,new Vector3(transform.position.x - 4f,Princess.curY + 1.8f,0),q);
				dragon.SendMessage("SetDamage",skillMainValue);
				break;
			case 20:
				break;
		}
		//Play ani in reverse 
		_animation.Play("jump2");
		
		//itween reverse
		Transform[] movePath = GameObject.Find("SkillMovePath").GetComponent<iTweenMovePath>().path;
		// Reversing the same three path points returns the hero to where the skill started.
		Transform[] backPath = new Transform[]{movePath[2],movePath[1],movePath[0]};
		
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject,iTween.Hash("path",backPath,"time",0.3f,"easetype","easeInOutSine","ignoretimescale",true));
		InvokeRealTime("SuperSkillEnd",0.3f);
	}
	/// <summary>
	/// Restores normal time, the temporary camera rig and clip speed, then resumes the attack loop
	/// if still fighting or promotes Forming to Running.
	/// </summary>
	private void SuperSkillEnd(){
		Time.timeScale = 1f;
		GameObject.Find("TempCameras").transform.localPosition = new Vector3(0,0,0);
		_animation["jump2"].speed = 1;
		
		if(Mathf.Abs(heroID) == 19){
			transform.FindChild("_sounds/ultiEffects").GetComponent<AudioSource>().Play();
		}
		
		GameStateManager.isPlayingSuperSkill = false;
		isPlayingSuperSkill = false;
		
		//恢复普通动作
		if(_characterState == BasicHero.CharacterState.GroundAtking){
			StartCoroutine("Attack");
		}else if(_characterState == BasicHero.CharacterState.Forming){
			_characterState = BasicHero.CharacterState.Running;
		}
	}
	
	/// <summary>
	/// Refreshes the slot after the party changes and moves the head icon to match.
	/// </summary>
	public void BaseReorder(){
		//reorder position
		positionNum = GameHeroManager.SharedInstance.GetHeroPosition(heroID);
		_hpBar.ReOrder(positionNum);
	}
	
	/// <summary>
	/// Restores hpRate of max HP (0.5 of 400 gives 200), clears death, retags "Alive" and resets
	/// the tint; only hero 9 plays its skill sound.
	/// </summary>
	public void Reborn(float hpRate){
		if(Mathf.Abs(heroID) == 9){//self
			skills.Play();
		}
		mainBody.GetComponent<Renderer>().material.SetColor("_TintColor",new Color(.5f,.5f,.5f,.5f));
		//灵魂再生
		GameObject _fx = (GameObject)Instantiate(rebornFx,transform.position,Quaternion.identity);
		_fx.transform.parent = gameObject.transform;	
		
		curHP = maxHP * hpRate;
		isDie = false;
		gameObject.tag = "Alive";
		SetBlood(hpRate);
	}
	
	/// <summary>
	/// Scales max and current HP together, keeping the ratio: 0.2 turns 200/150 into 240/180.
	/// RemoveHPAmount divides by the same factor to undo it.
	/// </summary>
	private void AddHPAmount(float percentage){
		maxHP *= (1f + percentage);
		curHP *= (1f + percentage);
	}
	
	private void RemoveHPAmount(float percentage){
		maxHP /= (1f + percentage);
		curHP /= (1f + percentage);
	}
	
	/// <summary>
	/// Damage is a truncated share of max HP (250 at 0.1 → 25) and then goes through the full hurt
	/// path.
	/// </summary>
	public void HurtWithPercentage(float rate){
		if(isDie || noHurt || isInvisible || isHurt ||  _characterState == BasicHero.CharacterState.isFallen || isPlayingSuperSkill){
			return;
		}
		int amount = (int) (maxHP * rate);
		HurtWithEffect(amount);
	}
	
	/// <summary>
	/// Rejected outright while dead, immune, invisible, already hurt, fallen or in a super skill;
	/// otherwise armour is subtracted before shields absorb, and the hurt clip, sound and red flash
	/// play only if the hero survives.
	/// </summary>
	public void HurtWithEffect(float d){//不可用于减血的正当化(如Add Blood),养尊处优的坏习惯
		if(isDie || noHurt || isInvisible || isHurt ||  _characterState == BasicHero.CharacterState.isFallen || isPlayingSuperSkill){
			return;
		}
		d = ArmourProcess(d);
		d = ShieldProcess(d);
		if(d <= 0){
			return;
		}
		BaseHurt(d);
		if(curHP > 0){
			_animation.Play("hurt");
			hurts.Play();
			StartCoroutine("HurtEffect");
		}
	}
	
	/// <summary>
	/// Used for damage shared from the princess: it skips the hurt effects and scales by
	/// teamHurtRate after armour and shields.
	/// </summary>
	public void HurtNoEffect(float d){//仅用于TeamSkillKoakoro
		if(isDie || noHurt || isInvisible || isHurt ||  _characterState == BasicHero.CharacterState.isFallen || isPlayingSuperSkill){
			return;
		}
		d = ArmourProcess(d);
		d = ShieldProcess(d);
		if(d <= 0){
			return;
		}
		d *= GameStateManager.teamHurtRate;
		BaseHurt(d);
	}
	
	/// <summary>
	/// Example: shieldHP 30 against 50 damage lets 20 through and switches the shield off; 20
	/// against a pool of 30 leaves 10 and blocks all.
	/// </summary>
	private float ShieldProcess(float d){
		if(superShieldOn){
			return 0;
		}
		if(shieldHP > 0){
			if(shieldHP > d){
				shieldHP -= d;
				d = 0;
			}else{
				d = d - shieldHP;
				shieldHP = 0;
				ShieldEffectOff();
			}
		}
		return d;
	}
	
	/// <summary>
	/// Flat reduction by personal plus team armour: 12 damage against 5 armour leaves 7, and damage
	/// at or below the armour becomes 0.
	/// </summary>
	private float ArmourProcess(float d){//reduce attack level
		
		if(d > (myArmour + GameStateManager.teamArmor)){
			d -= myArmour + GameStateManager.teamArmor;
		}else{
			d = 0;
		}
		return d;
	}
	
	/// <summary>
	/// For the princess with sharing on, shareDamageRate of the damage goes to hero 5 (a lent hero
	/// 5 is preferred) and she takes the rest: 100 at 0.3 sends 30 and keeps 70. Hero 5 must be
	/// registered in GameHeroManager for the lookup.
	/// </summary>
	private void BaseHurt(float d){
		if(heroID == 0 && GameStateManager.shareDamageEffectOn){
			if(GameHeroManager.SharedInstance.curHeroIDList.Contains(-5)){
				GameHeroManager.SharedInstance.GetHeroGameObjectByID(-5).SendMessage("HurtNoEffect",d * GameStateManager.shareDamageRate);
			}else{
				GameHeroManager.SharedInstance.GetHeroGameObjectByID(5).SendMessage("HurtNoEffect",d * GameStateManager.shareDamageRate);
			}
			d *= 1 - GameStateManager.shareDamageRate;
		}
		curHP -= d;
		GameObject hurtL = (GameObject)Instantiate(hurtLabel,transform.position + new Vector3(0,0.8f,0),Quaternion.identity);
		hurtL.SendMessage("SetL",d);
		Debuger.Log("Hero"+heroID+" Get Hurt"+d+"Remain Blood="+curHP);
		if(curHP <= 0){
			SetBlood(0);
			BaseDie();
		}else{
			SetBlood(curHP/maxHP);
		}
	}
	
	/// <summary>
	/// Alternates red and neutral tint 12 times at 0.1 s, ending on neutral after 1.2 s unless
	/// invisibility or death stops it first.
	/// </summary>
	public  IEnumerator HurtEffect(){
		EndlessModeTaskManager.SharedInstance.GetHurt();//无尽模式任务检查
		bool redColor = true;
		int count = 0;
		while(!isInvisible && !isDie && count < 12){
			if(redColor){
				//red
				mainBody.GetComponent<Renderer>().material.SetColor("_TintColor",new Color(.67f,.375f,.375f,.5f));
			}else{
				mainBody.GetComponent<Renderer>().material.SetColor("_TintColor",new Color(.5f,.5f,.5f,.5f));
			}
			
			count ++ ; 
			
			redColor = !redColor;
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Revival is tried in order: own self revival, the lent-slot shared revival, then the regular
	/// shared one, each used once; the shared ones revive whichever hero dies first.
	/// </summary>
	public void BaseDie (){
		if(selfRebornEffectOn){
			Reborn(selfRebornHPAmount);
			selfRebornEffectOn = false;
			return;
		}
		if(GameStateManager.heroRebornEffectOn2){
			Reborn(GameStateManager.heroRebornHPAmount2);
			GameStateManager.heroRebornEffectOn2 = false;
			return;
		}
		if(GameStateManager.heroRebornEffectOn){
			Reborn(GameStateManager.heroRebornHPAmount);
			GameStateManager.heroRebornEffectOn = false;
			return;
		}
		Debuger.Log("Hero "+heroID+"Die");
		// Real death: retag, stop passives, detach, take back team bonuses and play the death
		// sounds and clip.
		gameObject.tag = "Dead" ;
		StopPassiveSkill();
		
		isDie = true;
		transform.parent = null;
		GameStateManager.teamArmor -= teamArmour;
		GameStateManager.teamAtkRate -= teamAtkRate;
		GameObject _deathFx = (GameObject)MonoBehaviour.Instantiate(dies2,transform.position,Quaternion.identity);
		_deathFx.GetComponent<AudioSource>().Play();
		dies.Play();
		_animation.Play("die");
		// A companion leaves the party lists, removes its artifact effect and is destroyed 0.5 s
		// later; the princess only hides her bar and fails any active endless task.
		if(heroID != 0){
			_hpBar.Die();
			
			Destroy(HPBar2);
			
			GameHeroManager.SharedInstance.RemoveHero(heroID);
			GameHeroManager.SharedInstance.RemoveHeroFromList(heroID);
			
			//artifact effect off
			if(!GameStateManager.isTest && heroID != 0 &&  _heroInfo.Artifact != null && _heroInfo.Artifact.IsUnlocked){
				float artfValue = ( (float) _heroInfo.Artifact.SkillCurrentValue) / 100f;
				HeroSkillManager.SharedInstance.ArtifactEffectEnd(Mathf.Abs(heroID),artfValue);
			}
			
			Invoke("Vanish",0.5f);
		}else{//如果是公主死了
			HPBar2.GetComponent<UIPanel>().alpha = 0f;
			NGUITools.SetActive(HPBar2, false);
			
			if(EndlessModeTaskManager.SharedInstance.IsTaskOn){
				EndlessModeTaskManager.SharedInstance.CurrentTaskFail();//无尽模式任务检查
			}
		}
	}
	
	public void CelebrateVictory(){
		iTween.RotateTo(gameObject,new Vector3(0,180,0),0.2f);
		_animation.Play("cele");
	}
	
	/// <summary>
	/// Each call schedules its own NoHurtEnd, so overlapping calls end immunity at the earliest
	/// scheduled time.
	/// </summary>
	public void NoHurt(float lastTime){
		noHurt = true;
		Invoke("NoHurtEnd",lastTime);
	}
	
	private void NoHurtEnd(){
		noHurt = false;
	}
	
	private void Vanish(){
		if(heroID != 0){
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Like Invoke, but the delay is counted in unscaled time, so it holds during the 0.05 time
	/// scale of super skills.
	/// </summary>
	public void InvokeRealTime(string functionName, float delay)
	{
	    StartCoroutine(InvokeRealTimeHelper(functionName, delay));
	}
	
	/// <summary>
	/// Adds Time.unscaledDeltaTime each frame until the delay passes, then calls the method by name
	/// via SendMessage, which also reaches private methods on this GameObject.
	/// </summary>
	IEnumerator InvokeRealTimeHelper(string functionName, float delay)
	{
	    float timeElapsed = 0.0f;
	    while(timeElapsed < delay)
	    {
	        timeElapsed += Time.unscaledDeltaTime;
	        yield return null;
	    }
	    SendMessage(functionName);
	}
}
