/*
 * ShowStar activates activeStar through NGUITools, and 0.3 seconds later ShowStarFx spawns the
 * "Fx_baoxing" effect at its position.
 */
using UnityEngine;

public class LevelStar : MonoBehaviour {
	
	[SerializeField] private GameObject activeStar;
	void Start () {
	}
	
	void Awake() {
	}
	
	void ShowStar(){
		NGUITools.SetActive(activeStar, true);
		Invoke( "ShowStarFx", 0.3f);
	}
	
	void ShowStarFx(){
		Instantiate(GameFxManager.SharedInstance.GetGameFx("Fx_baoxing"), activeStar.transform.position, Quaternion.identity);
	}
}
