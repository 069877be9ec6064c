using UnityEngine;

public class ChestTween : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Restarts the pop-in from half scale to full scale every time the object is shown.
    /// </summary>
    void OnEnable()
    {
        // Reset comes before the from and to values are set so the tween starts from its beginning
        // again.
        gameObject.GetComponent<TweenScale>().ResetToBeginning();
        gameObject.GetComponent<TweenScale>().from = new Vector3(0.5f, 0.5f, 0.5f);
        gameObject.GetComponent<TweenScale>().to = new Vector3(1.0f, 1.0f, 1.0f);
        gameObject.GetComponent<TweenScale>().Play(true);
    }
}
