/*
 * Picks a damage value from ObstructsInfo by damagelevel 1 to 3 at start (any other level leaves
 * it 0) and cuts it to 30% when levelID is below 1. It sends that value through HurtWithPercentage
 * to any layer-8 object that enters the trigger.
 */
using UnityEngine;

public class Obstruct_Collider : MonoBehaviour {

	public int damagelevel;
	float obstructdamage;
	
	// Use this for initialization
	void Start () {
		switch(damagelevel)
		{
		case 1:
			obstructdamage = ObstructsInfo.damageLevel1;
			break;
		case 2:
			obstructdamage = ObstructsInfo.damageLevel2;
			break;
		case 3:
			obstructdamage = ObstructsInfo.damageLevel3;
			break;
		default:
			break;
		}

		if (LevelModeResourceManager.levelID < 1) {
			obstructdamage *= 0.3f;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		
		if(other.gameObject.layer == 8)
		{
			other.gameObject.SendMessage("HurtWithPercentage", obstructdamage);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
