using UnityEngine;

public class RewardSoulStoneGet : MonoBehaviour {
	
	[SerializeField]
	private UISprite SoulStone;
	[SerializeField]
	private UILabel Rewardnum;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void GetSoulStone(SoulStoneInfo thesoulstone,int num)
	{
		// Soul stone icons reuse the hero sprite, named "Hero_" plus the stone id.
		SoulStone.spriteName = "Hero_"+thesoulstone.SoulStoneID.ToString();
		Rewardnum.text = "x"+num.ToString();
	}
}
