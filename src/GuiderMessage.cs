/*
 * A prompt panel that shows a message and two buttons. Cancel hides it. Go opens a purchase page
 * picked by the type set through SetGuiderInfo, then hides the panel. Both buttons play the click
 * sound first.
 */
using UnityEngine;

public class GuiderMessage : MonoBehaviour
{
    [SerializeField]
    private UILabel content;
    [SerializeField]
    private GameObject cancelButton;
    [SerializeField]
    private GameObject goButton;


    private string typeName;



    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(cancelButton).onClick = Close;
        UIEventListener.Get(goButton).onClick = Go;
    }
	
    // Update is called once per frame
    void Update()
    {
    }
    
	void Close (GameObject button)
	{
		GameSoundManager.SharedInstance.GetSound ("BtnClick").Play ();

        gameObject.SetActive(false);
	}
	
	void Go (GameObject button)
	{
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play();

		// Only Medal, Gold and Diamond open a page, each under the same name; any other or null
		// type just hides the panel.
		switch (typeName)
        {
            case "Medal":
                PurchaseUIManager.SharedInstance.ShowPage("Medal");
                break;
		    case "Gold":
				PurchaseUIManager.SharedInstance.ShowPage("Gold");
				break;
            case "Diamond":
				PurchaseUIManager.SharedInstance.ShowPage("Diamond");
				break;
		}
        
        gameObject.SetActive(false);
    }

    public void SetGuiderInfo(string typeName, string text)
    {
        this.typeName = typeName;
        content.text = text;
    }

    
}
