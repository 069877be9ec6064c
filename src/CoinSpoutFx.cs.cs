/*
 * Moves an effect object up and then down like a jump of jumpHeight under gravity 20, and destroys
 * it after 0.7 seconds.
 */
using UnityEngine;

public class CoinSpoutFx : MonoBehaviour {

	private float verticalSpeed;
	public float jumpHeight;
	float gravity = 20f;
	
	// Use this for initialization
	void Start () {
		verticalSpeed = CalculateJumpVerticalSpeed(jumpHeight);
		Destroy(this.gameObject, 0.7f);
	}
	
	void ApplyGravity()
	{
		verticalSpeed -= gravity * Time.deltaTime;
	}	
		
	float CalculateJumpVerticalSpeed(float targetJumpHeight)
	{
		// Uses v = sqrt(2gh). A jumpHeight of 1.8 gives sqrt(72), about 8.49 units per second,
		// with the peak reached after about 0.42 s.
		return Mathf.Sqrt(2 * targetJumpHeight * gravity);
	}
	
	// Update is called once per frame
	void Update () {
		ApplyGravity();
		transform.Translate(0, verticalSpeed*Time.deltaTime,0);
	}
}
