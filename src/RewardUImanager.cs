using UnityEngine;

/// <summary>
/// Both Unity callbacks here are empty; this class adds no behaviour.
/// </summary>
public class RewardUImanager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
