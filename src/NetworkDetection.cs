/*
 * Shows the offline page whenever the device reports no reachability; only the retry button hides
 * it, and only once reachability has returned.
 */
using UnityEngine;

public class NetworkDetection : MonoBehaviour {
	
	[SerializeField]
	private GameObject retryButton;
	[SerializeField]
	private GameObject OffLinePage;
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get(retryButton).onClick = RetryNetwork;
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			OffLinePage.SetActive(true);
		}
	}
	
	private void RetryNetwork( GameObject button ) {
		if (Application.internetReachability !=  NetworkReachability.NotReachable) {
			OffLinePage.SetActive(false);
		}
	}
}
