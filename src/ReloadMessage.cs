/*
 * Fills the reload dialog's label and binds its button, either to a default save-and-wait sequence
 * or to a callback from the caller; both paths close the window first.
 */
using UnityEngine;

public class ReloadMessage : MonoBehaviour
{
    [SerializeField]
    private GameObject reloadButton;

    [SerializeField]
    private UILabel content;

    void Start()
    {
        
    }

    void Update()
    {

    }

    public void SetContent(string text)
    {
        content.text = text;
        // Assigned with =, so each SetContent call replaces the previous handler. The same action
        // is passed as both SaveGameData callbacks, so the waiting state is cancelled whichever
        // one runs.
        UIEventListener.Get(reloadButton).onClick = delegate(GameObject button)
        {
            GetComponent<CommonUIEffect>().CloseWindow();
            ServerManager.SharedInstance.WaitingForServerResponce();
            System.Action waitingForLoad = new System.Action (()=>
            {
                ServerManager.SharedInstance.CancelWaitingForResponce();
            });
            ServerDataManager.SharedInstance.SaveGameData(waitingForLoad,waitingForLoad);
        };
    }

    public void SetContent(string text, System.Action callBack)
    {
        content.text = text;
        UIEventListener.Get(reloadButton).onClick = delegate(GameObject button)
        {
            GetComponent<CommonUIEffect>().CloseWindow();
            callBack();
        };
    }
}
