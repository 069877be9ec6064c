using UnityEngine;

public class NormalMessage : MonoBehaviour
{
    [SerializeField]
    private GameObject confirmButton;
    [SerializeField]
    private UILabel content;



	// Use this for initialization
	void Start ()
	{
	    // Start runs once per component, so the reused dialog gets this handler only once.
	    UIEventListener.Get(confirmButton).onClick += delegate(GameObject button)
	    {
            GetComponent<CommonUIEffect>().CloseWindow();
	    };
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetContent(string text)
    {
        content.text = text;
    }
}
