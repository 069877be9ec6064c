/*
 * A power-up that, when a layer 21 object touches it, plays a sound and an effect, applies its
 * PropType through HeroSkillManager.PropSkillEffect, and is destroyed. Three seconds after start
 * it destroys overlapping "coin"-tagged objects.
 */
using UnityEngine;

public class Props : MonoBehaviour {

	public PropType _propType;
	
	void Awake()
    {
		WwwDataManager.LinkShader(gameObject);
	}
	// Use this for initialization
	void Start () {
		Invoke("CheckCoin", 3f);
	}
	
	private void CheckCoin()
	{
		GameObject[] lCoinList = GameObject.FindGameObjectsWithTag("coin");
		int tCount = 0;
		foreach (var item in lCoinList)
		{
			if(Vector3.Distance(item.transform.position, transform.position) < 0.5f)
			{
				tCount++;
				Destroy(item);
				// At most two coins within 0.5 units are removed; the loop stops after the second.
				if(tCount>1) break;
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer==21)
		{
			GameSoundManager.SharedInstance.GetSound("eatdaojus").Play ();
			Instantiate(GameFxManager.SharedInstance.GetGameFx ("eatPropFx"), transform.position, Quaternion.identity);
			
			HeroSkillManager.SharedInstance.PropSkillEffect(_propType);
			
			Destroy(gameObject);
		}
	}
}
