/*
 * Shows a floating damage or heal number that drifts up, fades and scales, then destroys itself
 * one second after SetL.
 */
using UnityEngine;

public class HurtLabel : MonoBehaviour {
	[SerializeField]
	UILabel hL;
	
	[SerializeField]
	TweenAlpha _twA;
	
	[SerializeField]
	TweenScale _twS;
	
	public int typ = 1;
	// Use this for initialization
	void Start () {
		
	}
	
	void SetL(float h){
		// Negative values are heals and get a plus sign, so -12.7 becomes "+12". Other values are
		// truncated, so 35.9 becomes "35".
		if(h<0){
			hL.text = "+" + (int)Mathf.Abs(h);
		}else{
			hL.text = string.Empty + (int)(h);
		}
		
		// Type 1 drifts sideways by -0.6 to 0.59 units and other types by -0.1 to 0.09. Both rise
		// 1.4 to 1.69 units over 0.3 s.
		if(typ==1){
			iTween.MoveBy(this.gameObject,new Vector3(Random.Range(-60,60)/100f,1.5f + Random.Range(-10,20)/100f,0),0.3f);
		}else{
			iTween.MoveBy(this.gameObject,new Vector3(Random.Range(-10,10)/100f,1.5f + Random.Range(-10,20)/100f,0),0.3f);
		}
		
		EnableTw();
		Invoke("MoveUp",0.4f);
	}
	
	void MoveUp(){
		iTween.MoveAdd(this.gameObject,iTween.Hash("x",0,"y",0.3f,"z",0,"time",0.3f,"easetype","easeInQuad"));
	}

	void EnableTw(){
        _twA.enabled = true;
        _twS.enabled = true;
		Destroy(this.gameObject,1);
	}

}
