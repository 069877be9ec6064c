/*
 * A flying pickup that moves in x at speed while its vertical speed swings between -1 and 1,
 * tracing a wave. Once it is more than 3 units ahead of "cameraFocus", its speed becomes 0.55 of
 * RunSpeed. It is destroyed after it falls more than 8 units behind the camera focus. Touching a
 * layer 8 or 12 object awards score by typ and destroys it.
 */
using UnityEngine;

public class FlyTreasure : MonoBehaviour {
	
	public int typ = 1;
	public float speed = 10f;
	private GameObject cameraF;

	private bool isBack = false;
	
	private float ySpeed = 1f;
	private float style = 0f;
	private GameObject menuCtrl;
	private bool isUp = true;
	void Start () {
	}
	
	void Awake(){
		menuCtrl = GameObject.Find("GameMenuManager");
		cameraF = GameObject.Find("cameraFocus");
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing moves while "cameraFocus" was not found in Awake.
		if(cameraF)
        {
			if(isBack)
            {
				if(transform.position.x - cameraF.transform.position.x < -8f)
					Destroy(gameObject);
			}
            else
            {
				if(transform.position.x - cameraF.transform.position.x > 3f)
                {
					isBack = true;
					// Speed is set once, at the moment isBack turns true.
					speed = GameSceneSetting.RunSpeed * 0.55f;
				}
			}
	    	transform.Translate (speed*Time.deltaTime, ySpeed*Time.deltaTime, 0);
				
	     	if(isUp)
            {
				// ySpeed changes by 1 per second, so going from 1 to -1 takes about 2 s and a full
				// wave about 4 s.
				ySpeed -= Time.deltaTime;
				if(ySpeed < -1f)
					isUp = false;
			}
            else
            {
				ySpeed += Time.deltaTime;
				if(ySpeed > 1f)
					isUp = true;
			}
		}		
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == 8 || other.gameObject.layer == 12)
		{
			// typ 1, 2 and 3 give 100, 500 and 1000. Any other typ leaves style at its current
			// value, which is 0 on a fresh object.
			switch (typ)
			{
			case 1:
				style = 100;
				break;
			case 2:
				style = 500;
				break;
			case 3:
				style = 1000;
				break;
			}
			GameMenuManager.SharedInstance.AddScore(style);
        	GameSoundManager.SharedInstance.GetSound ("eatdaojus").Play();
        	Instantiate(GameFxManager.SharedInstance.GetGameFx ("eatFx"), this.transform.position, Quaternion.identity);
			Destroy(this.gameObject);
		}
	}
}
