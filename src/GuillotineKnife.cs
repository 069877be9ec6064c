using UnityEngine;
/// <summary>
/// Blade hurt area: level 2 damage and a cut sound on each contact with layer 8.
/// </summary>
public class GuillotineKnife : MonoBehaviour {

	public AudioSource KnifeCut;
	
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
			KnifeCut.Play();
		}
	}
}
