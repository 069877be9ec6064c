/*
 * Drives a follower hero in the princess's running team. It subscribes to the static `Princess`
 * and `GameHeroManager` events in `OnSpawned` and removes the same handlers in `OnDestroy`. Each
 * frame `Update` picks a formation from the team state, pins or smooths the hero toward a named
 * slot object, and fires deferred attacks and ranged stand attacks. Team actions (jump, bounce,
 * slide) are replayed with a delay that grows with `positionNum`, so heroes further back react
 * later. Formation changes move the hero with iTween, and the tween's `oncomplete` callbacks
 * restore the running or standing state.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class FollowHero : BasicHero {
    private bool isReorder;
    private bool isFriendHero;
    /// <summary>
    /// Idle means no slot is being followed. Normal follows an `f0` slot and Standing pins the hero
    /// to an `f1` slot. Leaving Idle is what lets `Update` rebuild a formation after a put-down.
    /// </summary>
    private enum FormationState {Idle, Normal, Standing};
    private FormationState _formationState;
    private bool bornAtMiddlePostion;
    private GameObject bornTargetHero;
    /// <summary>
    /// The slot transform that `FindTarget` resolves. `ApplyPhysics` smooths toward it in Normal,
    /// and `Update` copies its position every frame in Standing.
    /// </summary>
    private Transform _target;
    private Transform _parent;
    /// <summary>
    /// SmoothDamp velocity state for x and z. It must persist across frames, which is why these are
    /// fields and not locals.
    /// </summary>
    public float followVelocityX = 0.0F;
    public float followVelocityZ = 0.0F;
    private float maxFollowSpeedX = 20.0F;
    private float maxFollowSpeedZ = 20.0F;
    private float followSmoothLagX = 0.1F;
    private float followSmoothLagZ = 0.1F;
    /// <summary>
    /// The per-position stagger for team actions, set in `Start` to 0.8 / RunSpeed. With RunSpeed 8
    /// it is 0.1 s, so the hero at position 3 jumps 0.3 s after the event.
    /// </summary>
    private float delayDeltaTime;
	/// <summary>
	/// `goAttack` and `atkTarget` queue an attack that `Update` starts only once this hero is
	/// running, ground-attacking or fallen.
	/// </summary>
	private bool goAttack;
	private GameObject atkTarget;
    private GameObject princess;
	/// <summary>
	/// True while the hero waits its turn to bounce or slide. During that wait `ApplyPhysics` stops
	/// following the slot and runs forward at the run speed.
	/// </summary>
	private bool readyBounce;

    private void Awake() {
        // Outside the game scene this returns before `base.Awake`, so no base setup happens there.
        if (!GameStateManager.isGameScene)
        {
            return;
        }
		base.Awake();
		_animation.Play("idle");
	}


	private void Start () {
		base.Start();
        delayDeltaTime = .8f / GameSceneSetting.RunSpeed;
        // Outside test mode the handlers are attached here directly.
        if (!GameStateManager.isTest)
        {
            OnSpawned();
        }
	}

    public void Born(bool isLend)
    {
        BaseBorn(isLend);
        GameObject bornFx = (GameObject)Instantiate(GameFxManager.SharedInstance.GetGameFx("heroBornFx"), transform.position, Quaternion.identity);
        bornFx.transform.parent = transform;
        bornFx.transform.localPosition = new Vector3(0, 0, 0);

        // In a running game the hero arrives mid-run. It plays a half-speed bounce, gets 15 upward
        // speed and drifts backward at -0.3 × RunSpeed. `isBorn` makes the next `ReOrder` run the
        // born path through `NormalFormation`.
        if (GameStateManager.gameStarted)
        {
            _animation["bounce"].speed = 0.5F;
            _animation.Play("bounce");
            _formationState = FormationState.Idle;
            _movementState.verticalSpeed = 15.0F;
			_movementState.moveSpeed = GameSceneSetting.RunSpeed * -.3f;
            isBorn = true;
            // Any position before the last counts as the middle. There the hero later joins beside
            // the hero returned for its position and not at its own slot.
            if (positionNum < GameHeroManager.SharedInstance.curHeroCount - 1)
            {
                bornAtMiddlePostion = true;
                bornTargetHero = GameHeroManager.SharedInstance.GetHeroGameObjectByPosition(positionNum, gameObject);
            }
            else
            {
                bornAtMiddlePostion = false;
            }
        }
        else
        {
            _characterState = CharacterState.Running;
            _animation.Play("run");
        }
        Debuger.Log("follow hero start");
    }

    private void OnSpawned()
    {
        BaseOnSpawned();
        if (princess != null)
        {
            princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
        }
        // Each event added here has a matching removal in `OnDestroy`. Both lists must change
        // together, or a destroyed hero would keep receiving princess events.
        GameHeroManager.ReorderHeroEvent += ReOrder;
        Princess.JumpEvent += JumpEvent;
        Princess.DoubleJumpEvent += DoubleJumpEvent;
        Princess.GoAttackEvent += PreGoAttack;
        Princess.BounceEvent += BounceEvent;
        Princess.SlideEvent += SlideEvent;
        Princess.StartDragUpEvent += StartDragUp;
        Princess.PutDownEvent += PutDown;
        Princess.AttackEndEvent += AttackEndEvent;
		Princess.VictoryEvent += CelebrateVictory;
        Princess.DieEvent += PrincessDie;
        Princess.PrincessRebornEvent += PrincessReborn;
        Princess.PrincessFallenEvent += PrincessFallen;
    }

    // Releases all that OnSpawned took, as OnDestroy does.
    private void OnDespawned(SpawnPool pool)
    {
        OnDestroy();
    }

    private void OnDestroy()
    {
        BaseOnDespawned();
        GameHeroManager.ReorderHeroEvent -= ReOrder;
        Princess.JumpEvent -= JumpEvent;
        Princess.DoubleJumpEvent -= DoubleJumpEvent;
        Princess.GoAttackEvent -= PreGoAttack;
        Princess.BounceEvent -= BounceEvent;
        Princess.SlideEvent -= SlideEvent;
        Princess.StartDragUpEvent -= StartDragUp;
        Princess.PutDownEvent -= PutDown;
        Princess.AttackEndEvent -= AttackEndEvent;
		Princess.VictoryEvent -= CelebrateVictory;
        Princess.DieEvent -= PrincessDie;
        Princess.PrincessRebornEvent -= PrincessReborn;
        Princess.PrincessFallenEvent -= PrincessFallen;
    }

    private void FindTarget(int f)
    {
        // Slot objects are found by name from the formation index and position, e.g. f = 1 with
        // `positionNum` 2 looks up "f1p2". `GameObject.Find` returns null when no such object
        // exists, and `.transform` then throws.
        _target = GameObject.Find("f" + f + "p" + positionNum).transform;
        
    }

    private void FindParent(int f)
    {
        _parent = GameObject.Find("f" + f + "p" + positionNum).transform;
        // Parenting to the slot lets `StandFormation` and `StartDragUp` place the hero with local
        // coordinates.
        transform.parent = _parent;
    }
    
    private void ReOrder()
    {
        Debuger.Log("hero reorder");
        // Dead heroes ignore reordering.
        if (isDie)
        {
            return;
        }

        BaseReorder();

        // `isBorn` is cleared only after the formation call, because `NormalFormation` reads it to
        // choose the born target and a zero delay.
        if (isBorn)
        {
			_movementState.moveSpeed = GameSceneSetting.RunSpeed;
            if (Princess._teamState == Princess.TeamState.Stand)
            {
                StandFormation();
            }
            else
            {
                NormalFormation();
            }
			
			// A hero born during a ground attack joins it through the `goAttack` queue.
			if (Princess.SharedInstance._characterState == CharacterState.GroundAtking)
			{
				atkTarget = Princess.SharedInstance.attackTarget;
				goAttack = true;
			}
            isBorn = false;
        }
        else
        {
            // For a hero already in place, only the slot is looked up again under the current
            // `positionNum`. Idle heroes keep their old target.
            if (_formationState == FormationState.Normal)
            {
                FindTarget(0);
            }
            else if (_formationState == FormationState.Standing)
            {
                FindTarget(1);
            }
        }
    }

    private void Update() {
		base.Update();
        if (isDie || !GameStateManager.gameStarted || GameStateManager.isPlayingSuperSkill)
        {
            return;
        }
        // Catch-up teleport. When the team has not fallen and the hero is more than 8 units from
        // the princess while she runs or ground-attacks, it snaps to its `f0` slot shifted 0.53
        // left. A blink effect plays there, and `landTime` is reset. Bouncing heroes are exempt so
        // a bounce path is not cut short.
        if (Princess._teamState != Princess.TeamState.Fallen && Vector3.Distance(Princess.SharedInstance.transform.position, transform.position) > 8)
        {
            if (Princess.SharedInstance._characterState == CharacterState.Running || Princess.SharedInstance._characterState == CharacterState.GroundAtking)
            {
                if (_characterState != CharacterState.Bouncing)
                {
                    Transform target = GameObject.Find("f0p" + positionNum).transform;
                    transform.position = target.position + new Vector3(-0.53f, 0, 0);
                    Instantiate(GameFxManager.SharedInstance.GetGameFx("blinkFx"), transform.position, Quaternion.identity);
                    _movementState.landTime = 0;
                    _characterState = CharacterState.Running;
                }
            }
        }
        // `bounceEnd` is a one-shot flag. It is consumed here to return the hero to the normal
        // slot.
        if (bounceEnd)
        {
            bounceEnd = false;
            FindTarget(0);
            _formationState = FormationState.Normal;
        }
        // In Standing the hero is glued to its slot every frame, except while a formation tween or
        // bounce moves it. A stand attack keeps its own state.
        if ((_formationState == FormationState.Standing) && _characterState != CharacterState.Forming && _characterState != CharacterState.Bouncing)
        {
			if (_characterState != CharacterState.StandAtking)
			{
                _characterState = CharacterState.Standing;
			}
            transform.position = _target.position;
        }
		if (Princess._teamState == Princess.TeamState.Normal)
		{
			// A new Normal formation starts only from a state no other routine owns: not
			// ground-attacking, fallen, forming, bouncing, sliding, dead or newly born.
			if (_formationState != FormationState.Normal 
                && _characterState != CharacterState.GroundAtking
                && _characterState != CharacterState.isFallen
				&& _characterState != CharacterState.Forming
				&& _characterState != CharacterState.Bouncing 
				&& _characterState != CharacterState.Sliding && !isDie && !isBorn)
			{
				NormalFormation();
			}
		}
		else if (Princess._teamState == Princess.TeamState.Stand)
		{
			if (_formationState != FormationState.Standing
                && _characterState != CharacterState.GroundAtking
                && _characterState != CharacterState.isFallen
				&& _characterState != CharacterState.Forming
				&&Princess.SharedInstance._characterState != CharacterState.Bouncing
				&& _characterState != CharacterState.Sliding && !isDie && !isBorn)
			{
				StandFormation();
			}
		}
        // Ranged heroes other than id 0 scan while standing still in Standing. The ray starts at
        // this hero's x, 3 above the princess's `curY`, at z 0, and runs 10 units right against
        // layer 15 (mask 1 << 15). `isStandAttacking` keeps a second coroutine from starting while
        // one runs.
        if (heroID != 0 && _attackType == AttackType.Ranged && _formationState == FormationState.Standing && _characterState == CharacterState.Standing)
        {
            RaycastHit hit;
            LayerMask monsterLM = 1 << 15;
            float standAtkRange = 10f;
            Debug.DrawLine(new Vector3(transform.position.x, Princess.curY + 3, 0), new Vector3(transform.position.x, Princess.curY + 3, 0) + new Vector3(standAtkRange + 2, 0, 0), Color.red, 1f); 
            if (Physics.Raycast(new Vector3(transform.position.x, Princess.curY + 3, 0), Vector3.right, out hit, standAtkRange, monsterLM.value))
            {
                if (hit.collider.gameObject.layer == 15)
                {
                    // The monster object used is the parent of the collider that was hit.
                    Debuger.Log("Find Monster" + hit.collider.transform.parent.gameObject.name);
                    if (!isStandAttacking)
                    {
                        isStandAttacking = true;
                        StartCoroutine(StandAttack(hit.collider.transform.parent.gameObject));
                    }
                }
            }
        }
        if (applyPhysic)
        {
            ApplyPhysics();
        }

        // A queued attack waits until the hero is running, ground-attacking or fallen and no super
        // skill plays. The flag is cleared even if the target is gone or no longer tagged "Alive".
        if (goAttack && (_characterState == CharacterState.Running || _characterState == CharacterState.GroundAtking || _characterState == CharacterState.isFallen))
        {
            if (!isPlayingSuperSkill)
            {
                goAttack = false;
                if (atkTarget && atkTarget.tag.Equals("Alive"))
                {
                    GoAttack(atkTarget);
                }
            }
        }
        if (attackEnd)
        {
            attackEnd = false;
        }
    }

    public void ApplyPhysics()
    {
        UpdateSmoothedMovementSpeed();
        ApplyJump();

		// With a slot and while waiting to bounce, the hero runs forward on its own. Otherwise x
		// and z are smoothed toward the slot (lag 0.1 s, at most 20 units/s) and its own
		// horizontal speeds are zeroed, so `controller.Move` below only applies vertical speed.
		if (_target && !isDie)
		{
            if (readyBounce)
            {
                _movementState.moveSpeed = GameSceneSetting.RunSpeed;
                _movementState.zSpeed = 0;
            }
            else
            {
				Vector3 targetPosition = _target.position;
                float currentZ = transform.position.z;
                float currentX = transform.position.x;
                currentZ = Mathf.SmoothDamp(currentZ, targetPosition.z, ref followVelocityZ, followSmoothLagZ, maxFollowSpeedZ);
                currentX = Mathf.SmoothDamp(currentX, targetPosition.x, ref followVelocityX, followSmoothLagX, maxFollowSpeedX);
                transform.position = new Vector3(currentX, transform.position.y, currentZ);
				_movementState.moveSpeed = 0;
				_movementState.zSpeed = 0;
			}
		}
		// x comes from `moveSpeed`, z from `zSpeed` and y from `verticalSpeed`, all in units per
		// second before the deltaTime scaling.
		Vector3 movement = new Vector3(1, 0, 0) * _movementState.moveSpeed + new Vector3(0, 0, _movementState.zSpeed) + new Vector3(0, _movementState.verticalSpeed, 0);
		movement *= Time.deltaTime;

		CharacterController controller = GetComponent< CharacterController >();
		collisionFlags = controller.Move (movement);

		ApplyGravity ();
    }

	private void AttackEndEvent()
	{
        if (isDie)
        {
            return;
        }
		AttackEnd();
	}

    private void JumpEvent()
    {
        // Position 0 jumps on the same frame as the princess. Each later position waits one more
        // `delayDeltaTime`.
        Invoke("Jump", positionNum * delayDeltaTime);
    }

    private void DoubleJumpEvent()
    {
        Invoke("DoubleJump", positionNum * delayDeltaTime);
    }

	private void BounceEvent(Transform[] path, float speed)
	{
		// The flag is set at once so the hero stops tracking its slot during its staggered wait.
		// `BounceStart` clears it just before bouncing.
		readyBounce = true;
        StartCoroutine(BounceStart(path, speed, delayDeltaTime * positionNum));
	}

	private IEnumerator BounceStart(Transform []path, float speed, float delay)
	{
		yield return new WaitForSeconds(delay);
		readyBounce = false;
		StartBouncing(path, speed);
	}

    private void SlideEvent()
    {
        readyBounce = true;
        // `SlideStart` reads `Princess.curTeamPath` when it fires, so it uses the path current
        // after the delay, not at the event.
        Invoke("SlideStart", delayDeltaTime * positionNum);
    }

    private void SlideStart()
    {
        readyBounce = false;
        StartSliding(Princess.curTeamPath);
    }
    
    public void NormalFormation()
    {
        // During a super skill the call is dropped. `Update` retries it while the team state stays
        // Normal.
        if (isPlayingSuperSkill)
        {
            return;
        }
        Debuger.Log("Form0" + heroID + "step2");
        attackTarget = null;
        jump = false;
        doubleJump = false;
        _movementState.verticalSpeed = 0;
        // `Forming` blocks `Update` from starting another formation until `NormalFormationEnd`
        // sets Running.
        _characterState = CharacterState.Forming;
        FindTarget(0);
        transform.parent = null;
		iTween.Stop(this.gameObject);
        float delay = 0;

        Vector3 target;
        // A hero born in the middle aims 0.53 left of its neighbour, plus a lead of 0.3 × RunSpeed
        // for the distance the team covers meanwhile. It takes that neighbour's movement state and
        // moves with no delay.
        if (isBorn && bornAtMiddlePostion)
        {
            target = bornTargetHero.transform.position + new Vector3(-.53f, 0, 0) + new Vector3(GameSceneSetting.RunSpeed * 0.3f, 0, 0);
            delay = 0;
            HeroMovementState movementState = bornTargetHero.GetComponent<BasicHero>()._movementState;
            _movementState = movementState;
            _animation["bounce"].speed = 1;
        }
        else
        {
            target = new Vector3(_target.position.x + 0.5f, Princess.curY, _target.position.z);
            if (isBorn)
            {
                delay = 0;
				_animation["bounce"].speed = 1;
            }
            else
            {
                // Non-born heroes start later the nearer they are to the front. With 4 heroes,
                // position 3 waits 0.05 s and position 0 waits 0.2 s.
                delay = (GameHeroManager.SharedInstance.curHeroCount - positionNum) * .05f;
            }
        }
		iTween.MoveTo(this.gameObject, iTween.Hash("position", target,
		                                           "speed", 20.0f, 
		                                           "delay", delay, 
		                                           "islocal", true, 
		                                           "easetype","linear",
		                                           "oncomplete", "NormalFormationEnd"
		                                           )
		              );
        // The jump animation starts with the same delay as the tween.
        Invoke("JumpToNormalFormation", delay);
        transform.eulerAngles = new Vector3(0, 90, 0);
        _formationState = FormationState.Normal;
    }

    private void JumpToNormalFormation()
    {
        _animation.Play("jump2");
    }

	private void NormalFormationEnd()
	{
        transform.eulerAngles = new Vector3(0, 90, 0);
        // `SetWeakCharacterState` is used here instead of direct assignment.
        SetWeakCharacterState(CharacterState.Running);
        _animation.Play("run");
	}

    public void StandFormation()
    {
        if (isPlayingSuperSkill)
        {
            return;
        }
        // A bounce in progress is ended first so its movement does not fight the formation tween.
        if (_characterState == CharacterState.Bouncing)
        {
            BouncingEnd();
        }
        attackTarget = null;
        _characterState = CharacterState.Forming;
        FindTarget(1);
        FindParent(1);
        iTween.Stop(this.gameObject);
        // The hero is parented to its `f1` slot and tweened to local zero in 0.05 s. Its start is
        // staggered by (positionNum - 1) × 0.02 s, so position 1 starts at once.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(0, 0, 0),
                                                   "time", .05f, 
                                                   "delay", (positionNum - 1) * .02f,
                                                   "islocal", true, 
                                                   "easetype", "linear",
                                                   "oncomplete", "StandFormationEnd"
                                                   )
                      );
        _formationState = FormationState.Standing;
        Invoke("JumpToStandFormation", positionNum * .02f);
    }

    private void JumpToStandFormation()
    {
        _animation["jump1"].speed = 1;
        _animation.Play("jump1");
    }

    private void StandFormationEnd()
    {
        // The hero is unparented on arrival. `Update` then keeps it on the slot by copying
        // `_target.position`.
        transform.parent = null;
        transform.eulerAngles = new Vector3(0, 90, 0);
        jump = false;
        doubleJump = false;
        SetWeakCharacterState(CharacterState.Standing);
        _animation["jump2"].speed = 1;
    }

	private void PreGoAttack(GameObject tar)
	{
        if (!isDie)
        {
            // The attack is only queued here. `Update` starts it once the hero's state allows.
            atkTarget = tar;
            goAttack = true;
        }
	}

	private void StartDragUp()
	{
        if (isDie)
        {
            return;
        }
        // Any running formation tween is stopped first so it cannot pull the hero off the `f2`
        // slot.
        iTween.Stop(this.gameObject);
        FindParent(2);
        transform.localPosition = new Vector3(0, 0, 0);
		// The controller is disabled while carried so `ApplyPhysics` moves cannot fight the parent
		// transform.
		gameObject.GetComponent<CharacterController>().enabled = false;
		_animation.Play("hurt");
		noHurt = true;
	}

	private void PutDown()
	{
        Debuger.Log("Put Down Hero" + heroID + "landTime = " + _movementState.landTime);
		gameObject.GetComponent<CharacterController>().enabled = true;
		_movementState.landTime = 0;
		transform.parent = null;
		_characterState = CharacterState.Running;
		// Idle makes the next `Update` rebuild whichever formation the team state calls for.
		_formationState = FormationState.Idle;
		// `NoHurt(1f)` runs after the put-down.
		NoHurt(1f);
	}
    private void PrincessReborn()
    {
        FullBlood();
    }

    private void PrincessFallen()
    {
        // A princess fall costs every subscribed hero `damageLevel3` as a percentage of health.
        HurtWithPercentage(ObstructsInfo.damageLevel3);
    }

	public void PrincessDie()
	{
        Debuger.Log("Princess Die Event");
        StopCoroutine(Attack());
        attackTarget = null;
	}
}
