/*
 * Rank-up result panel that fills its rank and reward labels. On close it plays its tween
 * backwards, then after 0.3 s opens the add-friend panel and destroys itself.
 */
using UnityEngine;

public class EndlessModeRankupM : MonoBehaviour {
	
	[SerializeField] private UILabel oldRankL;
	[SerializeField] private UILabel newRankL;
	[SerializeField] private UILabel rankAddL;
	[SerializeField] private UILabel rewardL;
	
	[SerializeField] private TweenScale _mainTw;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Set the rank and reward texts
	public void SetInfo( int oldRank, int newRank, int reward ){
		oldRankL.text = oldRank.ToString();
		newRankL.text = newRank.ToString();
		// A lower rank number is better, so old rank 50 and new rank 30 show "20)".
		rankAddL.text = (oldRank - newRank).ToString() + ")";
		rewardL.text = reward.ToString();
	}
	
	public void Close( ){
		_mainTw.PlayReverse();
		// Invoke by name reaches the parameterless Destroy below, not Object.Destroy.
		Invoke( "Destroy", 0.3f );
	}
	
	public void Destroy(){
		GameMenuManager.SharedInstance.ShowAddFriendM();
		Destroy( this.gameObject );
	}
}
