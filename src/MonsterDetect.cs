/*
 * Fills Princess.monsterTargetList with live monsters ahead of and near the height of this
 * trigger, and ends invisibility when a boss enters. OnTriggerStay repeats the targeting test on
 * every physics step. A monster that entered while the princess was invisible, or outside the
 * height window, is therefore still picked up once the conditions hold.
 */
using UnityEngine;

public class MonsterDetect : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter (Collider other) {
		// A boss entering ends invisibility at once and clears canInvisible. The boss check reads
		// the parent's BaseDungeonMonster on layer 23 or its BaseMonster on layer 11.
		if(other.gameObject.layer == 23 && 
			other.transform.parent.GetComponent<BaseDungeonMonster>().isBoss){
			HeroSkillManager.SharedInstance.InvisibleEffectEnd();
			Princess.SharedInstance.canInvisible = false;
		}
		
		if(other.gameObject.layer == 11 && 
			other.transform.parent.GetComponent<BaseMonster>().isBoss){
			HeroSkillManager.SharedInstance.InvisibleEffectEnd();
			Princess.SharedInstance.canInvisible = false;
		}
		
		if(!Princess.SharedInstance.isInvisible){
			if(other.gameObject.layer == 11 || 
				other.gameObject.layer == 23){
				// Targets are the parent objects tagged "Alive", and each one is listed only once.
				if(other.transform.parent.gameObject.tag.Equals("Alive") && 
					!Princess.SharedInstance.monsterTargetList.Contains(other.transform.parent.gameObject)){
					
					// Height window: this object must sit between 1 unit below and 4 units above
					// the monster parent. For example, a parent at y 2 accepts y strictly between
					// 1 and 6.
					if(this.transform.position.y > (other.transform.parent.position.y-1)){
						if(this.transform.position.y < (other.transform.parent.position.y + 4)){
							//在前面的才打
							if(this.transform.position.x < other.transform.position.x){
								Debuger.Log("Find Monster" + other.transform.parent.gameObject.name);
								Princess.SharedInstance.monsterTargetList.Add(other.transform.parent.gameObject);
								Debuger.Log("Monster Target Count = " + Princess.SharedInstance.monsterTargetList.Count);
							}
						}
						
					}
					
					
				}
			}
		}
	}
	
	void OnTriggerStay (Collider other) {
		
		if(!Princess.SharedInstance.isInvisible){
			if(other.gameObject.layer == 11 || 
				other.gameObject.layer == 23){
				if(other.transform.parent.gameObject.tag.Equals("Alive")  && 
					!Princess.SharedInstance.monsterTargetList.Contains(other.transform.parent.gameObject)){
					
					if(this.transform.position.y > (other.transform.parent.position.y-1)){
						if(this.transform.position.y < (other.transform.parent.position.y + 4)){
							//在前面的才打
							if(this.transform.position.x < other.transform.position.x){
								Debuger.Log("Find Monster" + other.transform.parent.gameObject.name);
								Princess.SharedInstance.monsterTargetList.Add(other.transform.parent.gameObject);
								Debuger.Log("Monster Target Count = " + Princess.SharedInstance.monsterTargetList.Count);
							}
						}
						
					}
				}
			}
		}
	}
	
}
