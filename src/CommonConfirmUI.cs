/*
 * Confirm dialog with a message label and yes/no buttons; Close destroys the whole dialog object
 * rather than hiding it.
 */
using UnityEngine;

public class CommonConfirmUI : MonoBehaviour {

    [SerializeField]
    private UILabel infoL;
    public UIButton _yesButton;
    public UIButton _noButton;

	// Use this for initialization
	void Start () {
	
	}
	
	private void SetInfo(string info){
        infoL.text = info;
    }

    public void Close()
    {
        GameObject.Destroy( this.gameObject );
    }
}
