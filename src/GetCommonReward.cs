using UnityEngine;

public class GetCommonReward : MonoBehaviour {
	[SerializeField]private GameObject pic;
	[SerializeField]private GameObject rewardnum;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Shows a reward icon and an "x"-prefixed count, e.g. 5 shows as "x5".
	/// </summary>
	public void GetReward(string spritename,int rewardnum1){
		pic.GetComponent<UISprite> ().spriteName = spritename;
		rewardnum.GetComponent<UILabel> ().text = "x" + rewardnum1.ToString ();
	}
}
