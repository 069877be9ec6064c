/*
 * A fall zone that removes its children at start. When a layer 8 object enters, it sends that
 * object Fallen. If the object's name contains "Hero_0" and a "rescuePo"-tagged point exists ahead
 * in x, it also sends StartRescue with that point.
 */
using UnityEngine;

public class FallenTrigger : MonoBehaviour {
	
	private Transform rescuePo;
	
	// Use this for initialization
	void Start () {
		for(int i=0;i<transform.childCount;i++){
			Destroy(transform.GetChild(i).gameObject);
		}
	}
	
	private Transform FindNearestRescuePostion(GameObject[] rePos){
		// Picks the closest rescue point strictly ahead in x; returns null when none is ahead.
		float minDistance = 100000;
    	Transform tar = null;
    	foreach (GameObject go in rePos){
			if(go.transform.position.x > transform.position.x){			
        		float curDistance = Vector3.Distance(transform.position, go.transform.position);
	        	if (curDistance < minDistance){
					tar = go.transform;
					minDistance = curDistance;
				}
			}
		}
		return tar;
	}
	
	void OnTriggerEnter (Collider other){
		if(other.gameObject.layer == 8){
			GameObject[] rePos = GameObject.FindGameObjectsWithTag("rescuePo");
			rescuePo = FindNearestRescuePostion(rePos);
			if(rescuePo != null)
				rescuePo.position += new Vector3(0, 0.5f+(GameHeroManager.SharedInstance.curHeroCount-1)*0.5f,0);
			
			// Fallen goes to every layer 8 object that enters, but StartRescue goes only to the
			// "Hero_0" object, and only when a point was found.
			other.gameObject.SendMessage("Fallen");
			if(rescuePo != null && other.gameObject.name.Contains("Hero_0"))
				other.gameObject.SendMessage("StartRescue", rescuePo);
		}
	}
}
