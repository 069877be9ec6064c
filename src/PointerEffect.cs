/*
 * Makes a tutorial pointer arrow bob back and forth 25 units either side of a rest point.
 * SetPointerInfo, or SetAutoInfo when IsAuto is set at Start, picks a vertical or horizontal axis
 * from the TutoPointerToward value. It stores the two end points and sets dir to -1. Update then
 * moves the arrow 75 units per second along that axis, snaps it back at each end point and
 * reverses its direction. The end points are only set by one of those two methods, so one of them
 * must run before the motion means anything.
 */
using UnityEngine;

public class PointerEffect : MonoBehaviour {
		
	public bool IsAuto;
	
	public TutoPointerToward Toward;
	
	private Vector3 upPosition;
	
	private Vector3 downPosition;
	
	private Vector3 leftPosition;
	
	private Vector3 rightPosition;
	
	/// <summary>
	/// Either -1 or +1. It sets the sign of the speed, and starting at -1 makes the first move go
	/// down or to the left.
	/// </summary>
	private int dir;
	
	/// <summary>
	/// False gives motion along y between downPosition and upPosition; true gives motion along x
	/// between leftPosition and rightPosition.
	/// </summary>
	private bool isLeftRight;
	
	// Use this for initialization
	void Start () 
	{
		if(IsAuto)
			SetAutoInfo(Toward);
	}
	
	/// <summary>
	/// The end points surround the position the object already has in the scene; there is no offset
	/// or rotation here.
	/// </summary>
	void SetAutoInfo(TutoPointerToward toward)
	{
		
		switch(toward)
		{
		case TutoPointerToward.Down:
			this.isLeftRight = false;
			break;
		case TutoPointerToward.Up:
			this.isLeftRight = false;
			break;
		case TutoPointerToward.Left:
			this.isLeftRight = true;
			break;
		case TutoPointerToward.Right:
			this.isLeftRight = true;
			break;
		}
		
		if(!isLeftRight)
		{
			upPosition = this.transform.localPosition + new Vector3(0, 25, 0);
			downPosition = this.transform.localPosition + new Vector3(0, -25, 0);
		}
		else
		{
			this.leftPosition = this.transform.localPosition + new Vector3(-25, 0, 0);
			this.rightPosition = this.transform.localPosition + new Vector3(25, 0, 0);
		}
		this.dir = -1;
	}
	
	public void SetPointerInfo(Vector3 position, TutoPointerToward toward)
	{
        // The pointer is scaled by ratio and then shifted range units away from the target, on the
        // side opposite its direction. For Down it sits range above the target, with its tip
        // facing down at it.
        float ratio = UIHelper.GetAdjustValue(1f, 0.7f);
        //150 => 225
        float range = UIHelper.GetAdjustValue(225f, 150f);

        this.transform.localScale = new Vector3(ratio, ratio, ratio);
		// The world position is set first, so the range offset that follows is added in
		// parent-local units.
		this.transform.position = position;
		switch(toward)
		{
		case TutoPointerToward.Down:
			//指針向下
			this.transform.localPosition += (new Vector3(0, range, 0));
			this.transform.localRotation= Quaternion.Euler(Vector3.zero);
			this.isLeftRight = false;
			break;
		case TutoPointerToward.Up:
			//指針向上
			this.transform.localPosition += (new Vector3(0, -range, 0));
			this.isLeftRight = false;
			// A Z rotation of 180 turns the arrow to point up; -90 and 90 give left and right.
			this.transform.localRotation= Quaternion.Euler(new Vector3(0,0,180f));
			break;
		case TutoPointerToward.Left:
			//指針向左
			this.transform.localPosition += (new Vector3(range, 0, 0));
			this.transform.localRotation= Quaternion.Euler(new Vector3(0,0,-90));
			this.isLeftRight = true;
			break;
		case TutoPointerToward.Right:
			//指針向右
			this.transform.localPosition += (new Vector3(-range, 0, 0));	
			this.transform.localRotation= Quaternion.Euler(new Vector3(0,0,90));
			this.isLeftRight = true;
			break;
		}
		
		// The end points surround the shifted position. For example, a local y of 300 gives a
		// sweep from 275 to 325.
		if(!isLeftRight)
		{
			upPosition = this.transform.localPosition + new Vector3(0, 25, 0);
			downPosition = this.transform.localPosition + new Vector3(0, -25, 0);
		}
		else
		{
			this.leftPosition = this.transform.localPosition + new Vector3(-25, 0, 0);
			this.rightPosition = this.transform.localPosition + new Vector3(25, 0, 0);
		}
		this.dir = -1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!isLeftRight)
		{
			// RealTime.deltaTime is NGUI's real-time delta, so the arrow keeps moving while the
			// game is paused. A full 50-unit sweep at 75 units per second takes about 0.67 s.
			this.transform.localPosition += new Vector3(0, 75 * dir, 0) * RealTime.deltaTime;
			// Snapping an overshoot back to the end point keeps the arrow from drifting past its
			// range.
			if(this.transform.localPosition.y < downPosition.y)
			{
				this.dir *= -1;
				this.transform.localPosition = downPosition;
			}
			if(this.transform.localPosition.y > upPosition.y)
			{
				this.dir *= -1;
				this.transform.localPosition = upPosition;
			}
		}
		else
		{
			this.transform.localPosition += new Vector3(75 * dir, 0, 0) * RealTime.deltaTime;
			if(this.transform.localPosition.x < leftPosition.x)
			{
				this.dir *= -1;
				this.transform.localPosition = leftPosition;
			}
			if(this.transform.localPosition.x > rightPosition.x)
			{
				this.dir *= -1;
				this.transform.localPosition = rightPosition;
			}
		}
	}
	
}
