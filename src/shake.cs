using UnityEngine;

public class shake : MonoBehaviour {
    [SerializeField]
    private GameObject chest;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetMouseButtonDown(0))
        {
            theshake();
        }
	}

    /// <summary>
    /// Each press starts a one-second shake of 0.1 units on the chest's y axis.
    /// </summary>
    private void theshake()
    {
         iTween.ShakePosition(chest, new Vector3(0f, 0.1f, 0f), 1f);
    }
}
