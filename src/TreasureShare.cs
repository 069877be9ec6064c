using UnityEngine;

public class TreasureShare : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		// A click anywhere on this object shares a screenshot tagged as HeroGet.
		UIEventListener.Get(gameObject).onClick += (game) =>
		{
			Share();
		};
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Share()
	{
		ShareManager.SharedInstance.ShareScreenShot(ShareButton.ShareType.HeroGet);
	}
}
