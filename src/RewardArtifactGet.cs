using UnityEngine;

public class RewardArtifactGet : MonoBehaviour {
	
	[SerializeField]
	private UISprite ArtifactPic;
	[SerializeField]
	private UILabel RewardNum;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void GetRewardNum(ArtifactInfo thereward,int num)
	{
		
		// Artifact icons are named by id with a "_3" suffix.
		ArtifactPic.spriteName = thereward.ArtifactID.ToString()+"_3";
		RewardNum.text = "x"+num.ToString();
	}
}
