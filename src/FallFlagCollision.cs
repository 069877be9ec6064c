using UnityEngine;

/// <summary>
/// Hurt area of the falling flag, dealing level 2 damage on contact with layer 8.
/// </summary>
public class FallFlagCollision : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == 8)
		{
			other.gameObject.SendMessage("HurtWithPercentage", ObstructsInfo.damageLevel2);
		}
	}
}
