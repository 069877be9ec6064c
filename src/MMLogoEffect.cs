/*
 * After a 0.2 second delay, fades the vignette's darkness from 37 down to 0 over about 0.3
 * seconds, then switches the vignette off.
 */
using UnityEngine;
using System.Collections;

public class MMLogoEffect : MonoBehaviour {
	[SerializeField]
	private CC_FastVignette _vignette;
	// Use this for initialization
	void Start () {
		Invoke("StartVignetteEffect",0.2f);
	}

	void StartVignetteEffect(){
		StartCoroutine(VignetteEffect());
	}
	
	IEnumerator VignetteEffect(){
		float fxTime = .3f;
		float passTime = fxTime;
		while(passTime>0){
			passTime -= Time.deltaTime;
			
			_vignette.darkness= 37*passTime/fxTime;
			
			yield return new WaitForSeconds(Time.deltaTime);
		}
		_vignette.enabled =false;
	}

}
