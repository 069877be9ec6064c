/*
 * A chest that takes three hits from layer 21 or 12 objects. Each of the first two hits grows it
 * by 0.15 per axis and spawns a hit effect. The third spawns the spout effect, adds
 * CoinStorageValue gold and 500 score, reports a chest to EndlessModeTaskManager and destroys the
 * chest.
 */
using UnityEngine;

public class CoinStorage : MonoBehaviour {
	[SerializeField] private GameObject spoutOut;
	int life = 3;
	void Start () {
	}

	void OnSpawned(PathologicalGames.SpawnPool pool){
		// Restores full life when the chest is reused from a pool.
		life = 3;
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer==21 || other.gameObject.layer==12)
		{
			if(life > 0){
				life--;
				// The sound name follows the hit number: "coinstorages1", then "coinstorages2",
				// then "coinstorages3".
				GameSoundManager.SharedInstance.GetSound ("coinstorages"+(3-life)).Play();
				if(life == 0){
					GameObject _go = (GameObject)Instantiate(GameFxManager.SharedInstance.GetGameFx("coinStorageSpoutFx"), transform.position, Quaternion.identity);
	        		WwwDataManager.LinkShader(_go);
					
					float initialCoinValue = GeneralSettings.CoinStorageValue;
					float score = 500f;
                    GameMenuManager.SharedInstance.AddGold(initialCoinValue);
                    GameMenuManager.SharedInstance.AddScore(score);
					
					EndlessModeTaskManager.SharedInstance.GetAGoldChest();
					
						Destroy(this.gameObject);
				}else{
					transform.localScale += new Vector3(0.15f, 0.15f, 0.15f);
					Instantiate(GameFxManager.SharedInstance.GetGameFx ("hitGoldSFx"), transform.position + new Vector3(0,0.03f,-0.3f), 					Quaternion.identity);
				}
			}
		}
	}
}
