/*
 * Drives the lead hero of the team. It owns the shared formation state, the monster target list,
 * rescue after a fall, death and victory, and announces these changes through static events. Awake
 * registers the singleton only in the game scene. Real setup waits in Update until
 * GameStateManager.gameStarted; then StartRun initialises the base hero and subscribes to the
 * reorder and team skill events, which OnDestroy removes. After that, each frame Update handles
 * falls, rescue, attacking the first queued target, switching targets when one dies, and keyboard
 * jump and formation input.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Princess : BasicHero {

	public bool isJumping;
	public enum TeamState{ Normal = 0,Stand = 1,Fallen = 2}

	/// <summary>
	/// Static, so there is one formation state that can be read without the singleton.
	/// </summary>
	public static TeamState _teamState;

	bool showDieM;


    private static Princess instance = null;
    public static event Action JumpEvent;
	public static event Action DoubleJumpEvent;
	public static event Action<GameObject> GoAttackEvent;
	public static event Action<Transform[],float> BounceEvent;
	public static event Action SlideEvent;
	public static event Action StartDragUpEvent;
	public static event Action PutDownEvent;
	public static event Action AttackEndEvent;
	public static event Action VictoryEvent;
	public static event Action DieEvent;
	public static event Action PrincessRebornEvent;
	public static event Action PrincessFallenEvent;

	public enum TeamDebuffType{
		ShooterDisarmed = 1,
		UnholyHeal = 2,
		TimeExpand = 3,
		SlowDeath = 4,
		ArcaneVoid = 5,
		WarriorDisarmed = 6
	}
	
	public static event Action<TeamDebuffType,float,float> TeamDebuffEvent;


	public static Princess SharedInstance {
        get { return instance; }
    }

	void Awake () {
        if (GameStateManager.isGameScene)
        {
            instance = this;
            monsterDetect.SetActive(true);

			GameRefrenceManager.SharedInstance.AddRefrence ("Princess",transform);
			GameRefrenceManager.SharedInstance.AddRefrence ("goldTarget",goldTarget);
        }
	}

	// Use this for initialization
	void Start () {
		// Detaches from any parent at start, leaving the princess at the scene root.
		transform.parent = null;
	}

	void StartRun(){
		isIni = true;
		// The base Awake runs here rather than in this class's Awake, so base setup only happens
		// once the run starts.
		base.Awake();
		BaseBorn(false);
		_teamState = TeamState.Normal;

		GameHeroManager.ReorderHeroEvent += ReOrder;
		
		HeroSkillManager.TeamSkillEffectEvent += TeamSkillEffect;
		HeroSkillManager.TeamSkillEffectEndEvent += TeamSkillEffectEnd;
		
	}
	
	void OnDestroy(){
		GameHeroManager.ReorderHeroEvent -= ReOrder;
		
		HeroSkillManager.TeamSkillEffectEvent -= TeamSkillEffect;
		HeroSkillManager.TeamSkillEffectEndEvent -= TeamSkillEffectEnd;
		
	}

	void ReOrder(){
		BaseReorder();
	}

	bool isIni;

    public static float curY;
	// Update is called once per frame
	void Update () {
        if (!isIni && GameStateManager.gameStarted)
        {
            StartRun();
        }

		if(isDie){
			// showDieM makes the death UI show once per death; StartReborn resets it.
			if(!showDieM){
				showDieM = true;
				ShowDieM();
			}
		}


		base.Update();
		if(!isDie && GameStateManager.gameStarted && !GameStateManager.isPlayingSuperSkill){
            if (fallenTrigger)
            {
                fallenTrigger = false;
                if (PrincessFallenEvent != null)
                {
                    PrincessFallenEvent();
                }
            }

			// rescueSwitch makes the fall a one-shot edge: StartRescue runs when isFallen is
			// entered, and the switch rearms only after that state is left.
			if(_characterState == CharacterState.isFallen && rescueSwitch){
				rescueSwitch = false;
				StartRescue();
			}else if(_characterState != CharacterState.isFallen && !rescueSwitch){
				rescueSwitch = true;
			}


			if(touchGround || _characterState == CharacterState.Sliding){
				touchGround = false;
                // curY holds the rounded ground height, refreshed on landing or while sliding.
                curY = Mathf.Round(transform.position.y);
				
			}
			
			if(applyPhysic){
				ApplyPhysics();
			}

			// Attacks start only while running and visible, and always target the oldest queued
			// entry.
			if(_characterState == CharacterState.Running && !isInvisible && monsterTargetList.Count > 0){
				FireAttackEvent(monsterTargetList[0]);
			}

			// When the current target is tagged "Dead", it is dropped and null entries at the head
			// of the list are discarded until a non-null one is found. If none remains, the fight
			// ends as a victory.
			if(_characterState == CharacterState.GroundAtking && attackTarget
				&& attackTarget.tag.Equals("Dead")){
				monsterTargetList.Remove(attackTarget);
				if(monsterTargetList.Count>0){
					int num = monsterTargetList.Count;
					bool found = false;
					for(int i=0;i<num;i++){
						if(monsterTargetList[0] != null){
							FireAttackEvent(monsterTargetList[0]);
							found = true;
							break;
						}else{
							monsterTargetList.RemoveAt(0);
						}
					}
					if(!found){
						CallAttackEnd();
					}
					
				}else{
					CallAttackEnd();
				}
				
			}
			
			// Turning invisible mid-fight ends the attack without calling FightVictory, unlike
			// CallAttackEnd.
			if(_characterState == CharacterState.GroundAtking && invisibleTrigger){
				invisibleTrigger = false;
				monsterTargetList.Clear();
				GameStateManager.isFighting = false;
				transform.position = new Vector3(transform.position.x,transform.position.y,0);
				_teamState = TeamState.Normal;
				if(AttackEndEvent != null){
					AttackEndEvent();
				}
				AttackEnd();
			}
			
			
			if(Input.GetKeyDown(KeyCode.D)){
				CallJump();
			}
			
			// Holding A keeps the Stand formation; releasing A returns to Normal.
			if(Input.GetKeyDown(KeyCode.A)){
				if( _teamState != TeamState.Stand){
					CallStandFormation();
				}
								
			}else if(Input.GetKeyUp(KeyCode.A)){
				if(_teamState!= TeamState.Normal){
					CallNormalFomation();
				}
			}
			
		}
		
	}
	
	/// <summary>
	/// Ends a fight as won. It notifies the hero manager, resets z to 0, returns to Normal
	/// formation and clears all targets before raising AttackEndEvent.
	/// </summary>
	void CallAttackEnd(){
		GameHeroManager.SharedInstance.FightVictory();
		GameStateManager.isFighting = false;
		transform.position = new Vector3(transform.position.x,transform.position.y,0);
		_teamState = TeamState.Normal;
		monsterTargetList.Clear();

       if (AttackEndEvent != null)
		{
			AttackEndEvent();
		}
		
		AttackEnd();
	}


	public void CallJump () {
		// From running this is a jump; from a jump in Normal formation it is a double jump.
		// JumpEvent is raised only in Normal formation.
		if(_characterState == CharacterState.Running){
			
			Jump();
			if(_teamState == TeamState.Normal && JumpEvent != null){
				JumpEvent();
			}
		}else if(_characterState == CharacterState.Jumping && _teamState == TeamState.Normal){
			DoubleJump();

			if(DoubleJumpEvent != null){
				DoubleJumpEvent();
			}

		}

	}
	
	public void CallStandFormation(){
		// Formation changes are ignored while fallen or attacking.
		if( _teamState != TeamState.Fallen && _characterState != CharacterState.GroundAtking){
			_teamState = TeamState.Stand;
		}
	}
	
	public void CallNormalFomation(){
		if( _teamState != TeamState.Fallen && _characterState != CharacterState.GroundAtking){
			_teamState = TeamState.Normal;
		}
	}
	
	/// <summary>
	/// Stored statically so the current bounce or slide path is shared.
	/// </summary>
	public static Transform[] curTeamPath;
	public void CallBounce(Transform[] path,float speed){
		curTeamPath = path;
		if (BounceEvent != null) {
			BounceEvent(path,speed);
		}
		
		StartBouncing(curTeamPath,speed);
	}
	
	public void CallSlide(Transform[] path){
		curTeamPath = path;
		if (SlideEvent != null) {
			SlideEvent();
		}
		StartSliding(curTeamPath);
	}
	
	bool attackSwitch;
	
	GameObject pet;
	
	public void StartReborn(){
		Reborn(1);
		// If she is revived while fallen, the rescue starts again. Otherwise a MonsterDeathTrigger
		// and the reborn effect spawn at her position.
		if(_teamState == TeamState.Fallen){
			StartRescue();
		}else{
            PathologicalGames.PoolManager.Pools["common.gamescene"].Spawn("MonsterDeathTrigger", transform.position, Quaternion.identity);
            Instantiate(GameFxManager.SharedInstance.GetGameFx("princessRebornFx"),transform.position,Quaternion.identity);
		}
		showDieM = false;
		GameStateManager.heroReady = true;
		GameStateManager.isFighting = false;
		if(PrincessRebornEvent != null){
			PrincessRebornEvent();
		}
	}
	
	public void BossWarn(){
		GameMenuManager.SharedInstance.ShowBossWarnUI();
	}
	
	public void TeamDebuff(TeamDebuffType _debuffType,float lastTime,float para){
	}
	
	private void SetPet(GameObject p){
		pet = p;
	}
	
	
	void StartRescue(){
		// Fallen is set before the death check, so a dead princess still leaves the team in Fallen
		// formation.
		_teamState = TeamState.Fallen;
		if(isDie){
			return;
		}
		
		Transform po = FindNearestRescuePostion();
		// The pet hovers above the rescue point by 1 unit plus 0.8 per extra hero. For example, 3
		// heroes give 2.6 units.
		Vector3 petPo = po.position + new Vector3(0,1 + (GameHeroManager.SharedInstance.curHeroCount-1)*0.8f,0);
		pet.SendMessage("StartRescue",petPo);
	}
	
	void DragedUp(){
		// The controller stays off while she is parented to the pet; PutDown reverses both steps.
		gameObject.GetComponent<CharacterController>().enabled = false;
		transform.parent = pet.transform;
		
		_animation.Play ("hurt");
		pet.SendMessage("StartDragUp");
		if(StartDragUpEvent != null){
			StartDragUpEvent();
		}
	}
	
	void PutDown(){
		gameObject.GetComponent<CharacterController>().enabled = true;
		transform.parent = null;
		
		_characterState = CharacterState.Jumping;
		
		
		_teamState = TeamState.Normal;
		NoHurt(1);
		
		
		if(PutDownEvent != null){
			PutDownEvent();
		}
	}
	
	
    private void FireAttackEvent(GameObject tar)
	{	
		// Forces the fighting state and Normal formation before announcing the target, then
		// attacks it.
		GameStateManager.isFighting = true;
		
		_characterState = CharacterState.GroundAtking;
		_teamState = TeamState.Normal;
		if (GoAttackEvent != null) {
				GoAttackEvent (tar);
			}
		
		GoAttack(tar);
	}
	
	void Victory(){
		_teamState = TeamState.Normal;
		GameMenuManager.SharedInstance.DisableControlButtons();
			//非新手引导战胜利后再处理，否则会提前触发动画
			if(LevelModeResourceManager.levelID == 10 && !TutorialManager.SharedInstance.FinishedTutorialTags.Contains("ThirdBattle"))
				return;
			
		// In level 10, until the "ThirdBattle" tutorial tag is finished, this line is not reached.
		Invoke("VictoryEnd",1.5f);//暂时改为1.5s
	}
	
	void VictoryEnd(){
		GameStateManager.heroReady = false;
		GameMenuManager.SharedInstance.Victory();
		CelebrateVictory();
		
		if(VictoryEvent != null){
			VictoryEvent();
		}
	}
	
	//死亡处理
	void ShowDieM(){
		if(DieEvent != null){
			DieEvent();
		}
		GameMenuManager.SharedInstance.Die();
	}
	
	bool rescueSwitch = true;
	
	public List<GameObject> monsterTargetList = new List<GameObject>();
	[SerializeField]
	Transform goldTarget;
	[SerializeField]
	GameObject monsterDetect;
	
	public bool canInvisible = true;
	/// <summary>
	/// Picks the nearest "rescuePo" object that is less than 4 units behind in x. If there is none,
	/// or the nearest is beyond 20 units, it falls back to the nearest "ground" object strictly
	/// ahead in x. For example, with a rescue point 25 units away, the nearest ground ahead is
	/// used; if no ground lies ahead, the far rescue point is kept.
	/// </summary>
	Transform FindNearestRescuePostion(){
		GameObject[] rescuePos = GameObject.FindGameObjectsWithTag("rescuePo");
		
		float minDis = 100000;
		Transform nPo = null;
		foreach(GameObject p in rescuePos){
			if(p.transform.position.x > transform.position.x-4){
				float d = Vector3.Distance(transform.position,p.transform.position);
				if(d < minDis){
					nPo = p.transform;
					minDis = d;
				}
			}
		}
		
		if(nPo == null || minDis > 20){
			GameObject[] grounds = GameObject.FindGameObjectsWithTag("ground");
			minDis = 100000;
			
			foreach(GameObject p in grounds){
			if(p.transform.position.x > transform.position.x){
				float d = Vector3.Distance(transform.position,p.transform.position);
				if(d < minDis){
					nPo = p.transform;
					minDis = d;
				}
			}
		}
		}
		
		return nPo;
	}
}
