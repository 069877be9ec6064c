/*
 * Runs the splash sequence: fades the logo in at 0.1 s, starts loading "NewInitScene" additively
 * at 0.7 s, and once loading has finished and at least one second has passed, fades the logo out,
 * shows the MMLogo object, starts login through GameManager and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class SplashScene : MonoBehaviour {
	[SerializeField]
	private TweenAlpha logoTw;
	AsyncOperation async;
	[SerializeField]
	private GameObject mainCa;

	[SerializeField]
	private CC_DoubleVision _doubleVision;
	
	[SerializeField]
	private CC_Pixelate _pixelate;

	private float stayTime=1f;

	private bool fadeOutTrigger=true;

	void Start() {
		Invoke("FadeIn",0.1f);
		Invoke("StartLoad",0.7f);
	}
	void FadeIn(){
		logoTw.PlayForward();
	}

	void StartDoubleVisionEffect(){
		StartCoroutine(DoubleVisionEffect());
	}
	IEnumerator DoubleVisionEffect(){
		_doubleVision.enabled=true;
		float fxTime = .3f;
		float passTime = fxTime;
		while(passTime>0){
			passTime -= Time.deltaTime;
			_doubleVision.amount= 1*passTime/fxTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}
		_doubleVision.enabled =false;
	}
	

	void StartPixelateEffect(){
		StartCoroutine(PixelateEffect());
	}
	
	IEnumerator PixelateEffect(){
		_pixelate.enabled=true;
		float fxTime = .35f;
		float passTime = fxTime;
		while(passTime>0){
			passTime -= Time.deltaTime;
			
			// Scale rises from 666 at the start to 1024 as passTime reaches 0.
			_pixelate.scale =1024-358*passTime/fxTime;
			
			yield return new WaitForSeconds(Time.deltaTime);
		}
		_pixelate.enabled =false;
	}

	// Update is called once per frame
	void Update () {
		// stayTime holds the minimum display time; fadeOutTrigger lets the fade-out start only
		// once.
		if(stayTime>0)
		{
			stayTime-=Time.deltaTime;
		}
		if(fadeOutTrigger)
		{
			if(async!=null){
				if(async.isDone&&stayTime<0)
				{
					fadeOutTrigger=false;
					FadeOut();
				}
			}
		}
	}
	void StartLoad(){
		StartCoroutine( AsyncLoadScene());
	}

	IEnumerator AsyncLoadScene(){
		// Stored so Update can poll isDone; the camera object is destroyed only after the load
		// completes.
		async=Application.LoadLevelAdditiveAsync("NewInitScene");
		yield return async;
		Destroy(mainCa);
	}
	void FadeOut()
	{
		logoTw.PlayReverse();
		Invoke("ShowMMLogo",0.5f);
		// Die is scheduled after ShowMMLogo because destroying this object cancels its pending
		// Invoke calls.
		Invoke("Die",0.8f);
	}

	void ShowMMLogo(){
		GameObject.Find("MMLogo").GetComponent<TweenAlpha>().PlayForward();
		GameManager.SharedInstance.StartLogin();

	}

	void Die()
	{
		Destroy(gameObject);
	}
}
