/*
 * Shows one inbox message's "Description" text. When its accept button is clicked, the message
 * goes to InBoxManager with a callback that destroys this message's UI object.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;

public class MessageUI : MonoBehaviour
{
    [SerializeField]
    private UILabel messageText;
    [SerializeField]
    private GameObject acceptButton;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void AssignMessageContent(KiiObject obj)
    {
        messageText.text = obj.GetString("Description");
        System.Action callBack = delegate{
            Destroy(gameObject);
        };
        UIEventListener.Get(acceptButton).onClick += delegate(GameObject button) {
            InBoxManager.SharedInstance.HandleMessage(obj, callBack);
        };
    }
}
