/*
 * Scrolls an object horizontally in local space at 650 units per second, wrapping it from one side
 * of the ±1400 range to the other. isReverse chooses the direction.
 */
using UnityEngine;

public class WarningMove : MonoBehaviour
{
	public bool isReverse;
	float speed = 650f;
	

	void Start ()
	{
	}
	
	void Update ()
	{
		if(!this.isReverse)
		{
		transform.localPosition-= new Vector3 (speed * Time.deltaTime,0, 0);
		if(transform.localPosition.x < -1400)
		{
			// Wrapping also resets the local y and z positions to 0.
			transform.localPosition = new Vector3(1400,0,0);
		}		
	} else
	{
			transform.localPosition+= new Vector3 (speed * Time.deltaTime,0, 0);
		if(transform.localPosition.x > 1400)
		{
			transform.localPosition = new Vector3(-1400,0,0);
		}		
	}
	}
}
