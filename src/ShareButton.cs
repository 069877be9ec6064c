/*
 * Hooks a click on its object to a screenshot share, passing the share type chosen on the
 * component; each enum value selects the text that ShareManager attaches.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour {

    public ShareType _shareType;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(this.gameObject).onClick += Share;
	}

    public void Share(GameObject button)
    {
        ShareManager.SharedInstance.ShareScreenShot(_shareType);
    }

    public enum ShareType
    { 
        HeroGet = 1,
        HighScore = 2,
        Rankup = 3,
        EndlessMode = 4,
        FightList = 5,
        Normal = 6,
    }
}
