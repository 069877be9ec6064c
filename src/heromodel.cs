using UnityEngine;

/// <summary>
/// Only holds model prefabs assigned in the Inspector; it has no behaviour of its own.
/// </summary>
public class heromodel : MonoBehaviour {
    public GameObject[] modelprefab;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
       
	}
}
