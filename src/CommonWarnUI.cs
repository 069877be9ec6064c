/*
 * Warning dialog with one message label; Close destroys the dialog's GameObject instead of
 * deactivating it.
 */
using UnityEngine;

public class CommonWarnUI : MonoBehaviour {

    [SerializeField]
    private UILabel infoL;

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
