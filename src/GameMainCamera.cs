/*
 * Follows the princess with a damped camera that starts once the game has begun. Each axis is
 * smoothed separately toward the target plus Offset, with the height taken from Princess.curY.
 * Zoom-out and fighting change the aim point, shaking pauses following until iTween reports the
 * end, and victory stops following and moves the camera to a fixed framing.
 */
using UnityEngine;

public class GameMainCamera : MonoBehaviour 
{
	private bool isZoomOut = false;
	
	public Vector3 Offset = new Vector3(2.0f, 1.0f, -5.0f);

	private Transform _target;
	
	public float heightSmoothLag = 0.3f;
	
	public float followSmoothLag = 0.3f;
	public float maxFollowSpeed = 10.0f;
	
	public float maxFollowSpeedZ = 10.0f;
	public float maxFollowSpeedY = 3.0f;
	
	public float lockCameraTimeout = 0.2f;
	
	private bool isFollowing = true;
	
	private static GameMainCamera instance;

	public float followVelocityX = 0;
	public float followVelocityY = 0;
	public float followVelocityZ = 0;
	
	private float heightVelocity = 0.0f;
	
	private bool snap = false;
	
	private bool isOnDragon = false;
	
	private bool isNormalFly = false;
	private bool isVictory = false;

	private bool isInitialized = false;
	
	public static GameMainCamera SharedInstance
    {
        get 
        {
            if (instance == null)
            {
                instance = GameObject.Find("Main Camera").GetComponent<GameMainCamera>();
            }
            return instance;
        }
    }
	
	void Awake()
	{
		// Cut sets snap, so the first Apply jumps straight to the target instead of sliding there.
		Cut();
		
		// These values replace whatever the inspector set.
		Offset = new Vector3(4.9f, 4.5f, -16.5f);
		followSmoothLag = 0.4f;
	}
	
	// Use this for initialization
	void Start () 
	{
		maxFollowSpeedY = 30f;
		// The camera is detached from its parent so that only Apply moves it.
		transform.parent = null;
		
		Princess.VictoryEvent += Victory;
	}
	
	void Update()
	{
		if(!isInitialized && GameStateManager.gameStarted)
		{
			isInitialized = true;	
			
			// The target is taken once, when gameStarted first becomes true.
			_target = GameRefrenceManager.SharedInstance.GetRefrence("Princess");

		}
	}
	
	void OnDestroy()
	{
		Princess.VictoryEvent -= Victory;
	}
	
	private void Apply(Transform dummyTarget, Vector3 dummyCenter)
	{
		if (!_target)
			return;
		
		if (snap)
		{
			// Set the current position as target position when we are snapping
			transform.position = dummyTarget.position + dummyCenter;
			
			snap = false;
		}
		
		// The height comes from Princess.curY, not from the target transform's y.
		Vector3 dummyTargetPosition = new Vector3(dummyTarget.position.x, Princess.curY, 
				dummyTarget.position.z) + dummyCenter;
		
		
		if(isZoomOut)
		{
			// During zoom-out the camera aims at z = 0 and pulls back 4 more, so with the Offset
			// from Awake it sits at z = -20.5, and x speed is capped at 8.
			dummyTargetPosition = new Vector3(dummyTarget.position.x, Princess.curY, 
				 0) + dummyCenter - new Vector3(0,0,4);
			
			maxFollowSpeed = 8.0f;
			
		}
		else
		{
			if(GameStateManager.isFighting)
			{
				// While fighting, the x offset is dropped, so the camera centers on the target in
				// x.
				dummyTargetPosition = new Vector3(dummyTarget.position.x, Princess.curY + dummyCenter.y, 
				dummyTarget.position.z + dummyCenter.z);
			}
		}
		
		float newCenterPositionZ = transform.position.z;
		float newCenterPositionX = transform.position.x;
		float newCenterPositionY = transform.position.y;
		
		// Each axis keeps its own velocity field across frames. Y uses heightSmoothLag and the
		// other axes use followSmoothLag.
		newCenterPositionZ = Mathf.SmoothDamp(newCenterPositionZ, dummyTargetPosition.z, 
			ref followVelocityZ, followSmoothLag, maxFollowSpeedZ);
		newCenterPositionX = Mathf.SmoothDamp(newCenterPositionX, dummyTargetPosition.x,
			ref followVelocityX, followSmoothLag, maxFollowSpeed);
		newCenterPositionY = Mathf.SmoothDamp(newCenterPositionY, dummyTargetPosition.y, 
			ref followVelocityY, heightSmoothLag, maxFollowSpeedY);
		
		transform.position = new Vector3(newCenterPositionX, newCenterPositionY, newCenterPositionZ);
	}
		
	public void ZoomOut()
	{
		isZoomOut = true;
	}
	
	public void StopZoomOut()
	{
		isZoomOut = false;
		
		maxFollowSpeed = 12f;
		
		// The x speed stays at 12 for 2 s and is then raised to 24.
		this.Invoke("StopZoomOut2", 2f);
	}
	
	private void StopZoomOut2()
	{
		maxFollowSpeed = 24.0f;
	}
	
	public void ShakeCamera(float amount)
	{
		isFollowing = false;
		
		// Following stops while the shake runs, and the oncomplete callback ShakeEnd turns it back
		// on.
		iTween.ShakePosition(this.gameObject, iTween.Hash("x", amount, "y", amount, "z", 0, "time",0.5f, "islocal", false, "oncomplete", "ShakeEnd", "ignoretimescale", true));
	}
	
	private void ShakeEnd()
	{
		isFollowing = true;
	}
	
	private void Victory()
	{
		isVictory = true;
		// The camera moves over 1.5 s to a fixed framing relative to the target. LateUpdate stops
		// calling Apply once isVictory is set.
		iTween.MoveTo(this.gameObject, _target.position + new Vector3(-1.2f, 2.9f, -10.2f), 1.5f);	
	}

	
	void LateUpdate()
	{
		if(!isInitialized || !isFollowing)
			return;
		
		// Following is skipped while the game is paused.
		if(Time.timeScale == 0f)
			return;
		
		if(!isVictory)
			Apply(_target, Offset);		
	}
	
	
	private void Cut()
	{
		snap = true;
	}
	
	private void GetOnDragon()
	{
		isOnDragon = true;
		
		// Riding the dragon uses a closer offset.
		Offset = new Vector3(4.5f, 1.6f, -10f);
	}
	
	private void NormalFly()
	{
		isNormalFly = true;
	}
	
	private void FlyDown()
	{
		isNormalFly = false;
		// Flying down sets another close offset, which Apply picks up on the next frame.
		Offset = new Vector3(2.5f, 1.6f, -6f);
	}
	
	private void GetOffDragon()
	{
		isOnDragon = false;
	}
}
