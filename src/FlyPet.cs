/*
 * Drives a companion that trails the hero, flips when the hero jumps, and can fly in to carry the
 * hero up to a given point. Setup waits until the game has started; it then finds the hero,
 * registers with it through SetPet and subscribes to the jump events, which OnDestroy removes.
 * LateUpdate runs a state machine. StartRescue leads to GoDragHero, and reaching the hero leads to
 * DragHero and sends DragedUp. StartDragUp leads to DragUp, and reaching the drag target sends
 * PutDown and returns to normal following.
 */
using UnityEngine;

public class FlyPet : MonoBehaviour {

	private enum CatState  
	{
		NormalFollow = 1,
		GoDragHero = 2,
		DragHero= 3,
		DragUp = 4,
		Victory = 5,
	}

	public int PetID;

	[SerializeField]private Animation _ani;
	private GameObject mainHero;
	private CatState _catState;
	
	//move params
	public float followVelocityX;
	public float followVelocityY;
	public float followVelocityZ;
	public Vector3 Offset = new Vector3(1 , 1.5f , -1);
	Vector3 ROffset = new Vector3(0 , 0, 0);

	//move limit params
	float maxRescueSpeed = 13.0f;
	float maxFollowSpeedX = 20.0f;
	float maxFollowSpeedY = 10.0f;
	float maxFollowSpeedZ = 10.0f;
	float followSmoothLagX = 0.3f;
	float followSmoothLagY = 0.3f;
	float followSmoothLagZ = 0.3f;

	float flipCD = 0;
	float offsetCD = 0;
	
	Vector3 dragTarget;
	bool startDrag = false;
	bool isTurnRound = true;
	void Awake()
	{
		//-------------------------------------visual Effect-------------------------------------------//
		WwwDataManager.LinkShader(this.gameObject);
	}


	void Start () {
		_catState = CatState.NormalFollow;
		flipCD = Random.Range(4 , 6);
		offsetCD = Random.Range(3 , 6);
	}

	private bool isInitialized;
	void Initialize()
	{
		isInitialized = true;

		if (mainHero == null) {
			mainHero = GameRefrenceManager.SharedInstance.GetRefrence ("Princess").gameObject;		
		}
		
		mainHero.SendMessage("SetPet" , gameObject);

		if (!GameStateManager.isTest)
		{
			GameStateManager.SharedInstance.SetPetEffect(PetID);
		}

		Princess.JumpEvent += Jump;
		Princess.DoubleJumpEvent += Jump;
	}
	
	// Update is called once per frame
	void Update () {
		// Initialize runs once, on the first frame after gameStarted, and until then LateUpdate
		// does nothing because mainHero may still be unset.
		if (!isInitialized && GameStateManager.gameStarted)
		{
			Initialize();
		}
	}

	void OnDestroy()
	{
		Princess.JumpEvent -= Jump;
		Princess.DoubleJumpEvent -= Jump;
	}

	void NormalFollow(Transform dummyTarget , Vector3 dummyCenter)
	{

		if (!dummyTarget) return;

		Vector3 targetPos = dummyTarget.position + dummyCenter;
		if (GameStateManager.isFighting)
		{
			// During a fight the follow point is pulled 3.5 units back along x.
			targetPos -= new Vector3(3.5f, 0, 0);
		}


		float tp_z = transform.position.z;
		float tp_x = transform.position.x;
		float tp_y = transform.position.y;
		
		float offset_y = FloatToInt (Princess.curY ) + dummyCenter.y;
		
		tp_z = Mathf.SmoothDamp (tp_z, targetPos.z, ref followVelocityZ, followSmoothLagZ, maxFollowSpeedZ);
		// The pet only catches up in x and never drifts back: when the target is behind, x stays
		// put and its velocity is zeroed, so a later catch-up starts from rest.
		if(targetPos.x > tp_x){
			tp_x = Mathf.SmoothDamp (tp_x, targetPos.x, ref followVelocityX, followSmoothLagX, maxFollowSpeedX);
		}else{
			followVelocityX = 0;
		}

		tp_y = Mathf.SmoothDamp (tp_y, targetPos.y, ref followVelocityY, followSmoothLagY, maxFollowSpeedY);

		if (float.IsNaN(tp_y))
		{
			tp_y = transform.position.y;
		}

		transform.position = new Vector3 (tp_x, tp_y, tp_z);
	}

	void RescueFollow(Vector3 dummyTarget , Vector3 dummyCenter , float maxSpeed)
	{
		Vector3 targetPos = dummyTarget + dummyCenter;
		float tp_z = transform.position.z;
		float tp_x = transform.position.x;
		float tp_y = transform.position.y;
		
		// While dragging up and more than 2.5 below the drag target, the x target is held at the
		// current x, so the climb comes before any sideways travel.
		if(_catState == CatState.DragUp && tp_y < dragTarget.y -2.5f){
			targetPos = new Vector3(tp_x , targetPos.y , targetPos.z);
			Debuger.Log("up drag");
		}
		
		tp_z = Mathf.SmoothDamp (tp_z, targetPos.z, ref followVelocityZ, followSmoothLagZ , maxSpeed);
		tp_x = Mathf.SmoothDamp (tp_x, targetPos.x, ref followVelocityX, followSmoothLagX , maxSpeed);
		tp_y = Mathf.SmoothDamp (tp_y, targetPos.y, ref followVelocityY, followSmoothLagY , maxSpeed);
		
		if (float.IsNaN(tp_y))
		{
			tp_y = transform.position.y;
		}
		
		transform.position = new Vector3 (tp_x , tp_y , tp_z);
	}

	void LateUpdate()
	{
		if (!isInitialized) return;

		if (Time.timeScale == 0)
		{
			return;
		}

		if(_catState == CatState.NormalFollow){
			NormalFollow(mainHero.transform ,Offset);
			FollowAnimation();
		}else if(_catState == CatState.GoDragHero){
			_ani.CrossFade("fly");
			Vector3 heroPosOffset = new Vector3(0 , 0.7f , -0.1f);
			RescueFollow(mainHero.transform.position ,heroPosOffset , 100);

			float dist = Vector3.Distance(transform.position, mainHero.transform.position + heroPosOffset);

			// Within 0.05 of the hero's grab point the pet latches on, and startDrag makes
			// DragedUp go out only once.
			if (dist < 0.05f)
			{
				//-------------拖上去不执行抱起来的动画-------------//
				_catState = CatState.DragHero;
				startDrag = true;
			}

		}else if(_catState == CatState.DragHero){

			if (startDrag)
			{
				startDrag = false;
				transform.eulerAngles = new Vector3(0 , 90 , 0);
				mainHero.SendMessage("DragedUp");
			}

		}else if(_catState == CatState.DragUp){
			_ani.CrossFade("drag");
			RescueFollow(dragTarget , new Vector3(0 ,0, 0) , 20);

			float dist = Vector3.Distance(transform.position ,dragTarget);
			
			// Within 0.1 of the drag target the hero is released, and the pet turns back to 90
			// degrees on y before it follows again.
			if(dist < 0.1f){

				mainHero.SendMessage("PutDown");
				iTween.RotateTo(gameObject, new Vector3(0,90,0) , 0.6f);
				_catState = CatState.NormalFollow;

				_ani.Play("fly");
			}

		}else if(_catState == CatState.Victory){
			_ani.CrossFade("show2");
			
		}	

	}

	void StartRescue(Vector3 p)
	{
		dragTarget = p;
		_catState = CatState.GoDragHero;
	}

	void StartDragUp()
	{
		_catState = CatState.DragUp;
	}

	void Victory()
	{
		_catState = CatState.Victory;
	}

	void FollowAnimation()
	{
		// isTurnRound is only ever set false here, so this turn tween runs at most once: the first
		// time the pet moves forward in x.
		if( isTurnRound && followVelocityX > 0){
			isTurnRound = false;
			iTween.RotateTo(gameObject, new Vector3(0,90,0) , 0.6f);
		}
	}

	#region Jump

	void Jump()
	{
		_ani.Play("flip");
		_ani.PlayQueued("fly");
	}

	#endregion

	/// <summary>
	/// Rounds half away from zero: 2.5 gives (25+5)/10 = 3, -2.5 gives (-25-5)/10 = -3, and 2.4
	/// gives 2.9, which truncates to 2.
	/// </summary>
	int FloatToInt(float f)
	{
		int s = 0;
		if(f > 0){
			s = (int)((f *10 + 5)/10);
		}else if(f < 0){
			s = (int)((f *10 - 5)/10);
		}else{
			s =0;
		}
		return s;
	}
}
