/*
 * Shows pop-up message windows over the UI and is reached through SharedInstance, which looks up a
 * scene object named MessageBox. LoadPrefabs fills the prefab fields from an asset bundle. Each
 * Show method then creates one window per kind on first use and reuses it afterwards, activating
 * it and handing the text to the window's own component. Every Show method except ShowQuitMessage
 * does nothing while GameStateManager.isGamePlaying is true.
 */
using UnityEngine;
using System.Collections;

public class MessageBox : MonoBehaviour
{
    /// <summary>
    /// Cached on first access to SharedInstance; stays null until a scene object named MessageBox
    /// exists and carries this component.
    /// </summary>
    private static MessageBox instance;

    /// <summary>
    /// Prefabs loaded by LoadPrefabs; every Show method instantiates from one of these, so
    /// LoadPrefabs has to run before the first Show call.
    /// </summary>
    private GameObject NormalMessagePrefab;
    private GameObject ShortMessagePrefab;
    private GameObject ConsumeMessagePrefab;
    private GameObject reloadMessagePrefab;
    private GameObject quitMessagePrefab;

    /// <summary>
    /// One live copy per message kind, created on first show and then reused by toggling its active
    /// state instead of instantiating again.
    /// </summary>
    private GameObject normalMessage;
    private GameObject shortMessage;
    private GameObject consumeMessage;
    private GameObject reloadMessage;
    private GameObject quitMessage;

    public static MessageBox SharedInstance
    {
        get
        {
            // The scene search repeats on each access while instance is still null, so a
            // late-created MessageBox object is picked up on a later call.
            if (instance == null)
            {
                GameObject go = GameObject.Find("MessageBox");
                if (go != null)
                {
                    instance = go.GetComponent<MessageBox>();                    
                }
                else
                {
                    Debuger.Log("MessageBox GameObject Not found");
                }
            }
            return instance;

        }
    }

    void Start()
    {
    }

    /// <summary>
    /// These asset names must match the bundle entries; the consume prefab is stored under
    /// ConsumeGuiderMessage.
    /// </summary>
    public void LoadPrefabs(AssetBundle assetBundle)
    {
        NormalMessagePrefab = (GameObject)assetBundle.LoadAsset("NormalMessage", typeof(GameObject));
        ShortMessagePrefab = (GameObject)assetBundle.LoadAsset("ShortMessage", typeof(GameObject));
        ConsumeMessagePrefab =
            (GameObject)assetBundle.LoadAsset("ConsumeGuiderMessage", typeof(GameObject));
        reloadMessagePrefab = (GameObject)assetBundle.LoadAsset("ReloadMessage", typeof(GameObject));
        quitMessagePrefab = (GameObject)assetBundle.LoadAsset("QuitMessage", typeof(GameObject));
    }

    public void ShowReloadMessage(string text)
    {
        if (GameStateManager.isGamePlaying)
        {
            return;
        }

        // The new window goes under the scene object named UIRoot with zero local position and
        // unit scale, so it sits centred at the root's scale whatever transform the prefab was
        // saved with.
        if (reloadMessage == null)
        {
            reloadMessage = Instantiate(this.reloadMessagePrefab) as GameObject;
            GameObject uiRoot = GameObject.Find("UIRoot");
            reloadMessage.transform.SetParent(uiRoot.transform);
            reloadMessage.transform.localPosition = new Vector3(0, 0, 0);
            reloadMessage.transform.localScale = new Vector3(1, 1, 1);
        }
        reloadMessage.SetActive(true);
        reloadMessage.GetComponent<ReloadMessage>().SetContent(text);
    }

    public void ShowNormalMessage(string text)
    {
        if (GameStateManager.isGamePlaying)
        {
            return;
        }

        if (normalMessage == null)
        {
            normalMessage = Instantiate(this.NormalMessagePrefab) as GameObject;
            GameObject uiRoot = GameObject.Find("UIRoot");
            normalMessage.transform.SetParent(uiRoot.transform);
            normalMessage.transform.localPosition = new Vector3(0, 0, 0);
            normalMessage.transform.localScale = new Vector3(1, 1, 1);
        }
        normalMessage.SetActive(true);
        normalMessage.GetComponent<NormalMessage>().SetContent(text);
    }

    public void ShowQuitMessage()
    {
        // Unlike the other Show methods, this is gated on the game having started rather than on
        // gameplay state, and a quit dialog already on screen is left untouched.
        if (!GameManager.SharedInstance.IsGameStart)
        {
            return;
        }
        if (quitMessage != null && quitMessage.activeSelf)
        {
            return;
        }
        if (this.quitMessage==null)
        {
            quitMessage = Instantiate(this.quitMessagePrefab) as GameObject;
            GameObject uiRoot = GameObject.Find("UIRoot");
            quitMessage.transform.SetParent(uiRoot.transform);
            quitMessage.transform.localPosition = new Vector3(0, 0, 0);
            quitMessage.transform.localScale = new Vector3(1, 1, 1);
        }
        quitMessage.SetActive(true);

        GameObject confirmButton = this.quitMessage.transform.FindChild("confirmButton").gameObject;
        GameObject cancelButton = this.quitMessage.transform.FindChild("cancelButton").gameObject;

        // Handlers are assigned with = on each show, so repeated calls replace the click delegates
        // instead of stacking them.
        UIEventListener.Get(confirmButton).onClick = delegate(GameObject button)
        {

            Application.Quit();
        };
        UIEventListener.Get(cancelButton).onClick = delegate(GameObject button)
        {
            quitMessage.SetActive(false);
        };

    }

    public void ShowReloadMessage(string text, System.Action callBack)
    {
        if (GameStateManager.isGamePlaying)
        {
            return;
        }

        if (reloadMessage == null)
        {
            reloadMessage = Instantiate(this.reloadMessagePrefab) as GameObject;
            GameObject uiRoot = GameObject.Find("UIRoot");
            reloadMessage.transform.SetParent(uiRoot.transform);
            reloadMessage.transform.localPosition = new Vector3(0, 0, 0);
            reloadMessage.transform.localScale = new Vector3(1, 1, 1);
        }
        reloadMessage.SetActive(true);
        reloadMessage.GetComponent<ReloadMessage>().SetContent(text, callBack);
    }

    public void ShowShortMessage(string text)
    {
        if (GameStateManager.isGamePlaying)
        {
            return;
        }

        if (shortMessage == null)
        {
            shortMessage = Instantiate(this.ShortMessagePrefab) as GameObject;
            GameObject uiRoot = GameObject.Find("UIRoot");
            shortMessage.transform.SetParent(uiRoot.transform);
            shortMessage.transform.localPosition = new Vector3(0, 0, 0);
            shortMessage.transform.localScale = new Vector3(1, 1, 1);
        }
        shortMessage.SetActive(true);
        shortMessage.GetComponent<ShortMessage>().SetContent(text);

    }


    public void ShowConsumeGuiderMessage(string typeName)
    {
        if (GameStateManager.isGamePlaying)
        {
            return;
        }
        string content = string.Empty;
        // Any typeName other than the three cases leaves content empty, but the guider window is
        // still shown and still receives the type name.
        switch (typeName)
        {
            case "Medal": content = "体力不足，立即前往兑换？";
                break;
            case "Gold": content = "金币不足，立即前往兑换？";
                break;
            case "Diamond": content = "钻石不足，立即前往购买？";
                break;
        }
        if (consumeMessage == null)
        {
            consumeMessage = Instantiate(this.ConsumeMessagePrefab) as GameObject;
            GameObject uiRoot = GameObject.Find("UIRoot");
            consumeMessage.transform.SetParent(uiRoot.transform);
            consumeMessage.transform.localPosition = new Vector3(0, 0, 0);
            consumeMessage.transform.localScale = new Vector3(1, 1, 1);
        }
        consumeMessage.SetActive(true);
        consumeMessage.GetComponent<GuiderMessage>().SetGuiderInfo(typeName, content);
    }

    /// <summary>
    /// The gameplay check runs when the call is made, and WaitShow later calls the one-argument
    /// ShowShortMessage, which checks again, so the message is dropped if gameplay began during the
    /// delay.
    /// </summary>
    public void ShowShortMessage(float time, string text)
    {
        if (GameStateManager.isGamePlaying)
        {
            return;
        }
        StartCoroutine(WaitShow(time,text));
    }

    /// <summary>
    /// Runs as a coroutine of this component, so it stops if the MessageBox object is disabled or
    /// destroyed before the delay ends.
    /// </summary>
    IEnumerator WaitShow(float time,string text)
    {
        yield return new WaitForSeconds(time);
        ShowShortMessage(text);
    }

}
