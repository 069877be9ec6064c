using UnityEngine;

public class LoginProgress : MonoBehaviour {
	[SerializeField]
	private UILabel label;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Shows the sprite fill as a fraction with one decimal, for example 0.2, not as a
		// percentage.
		label.text = this.GetComponent<UISprite> ().fillAmount.ToString ("0.0");
	}
}
