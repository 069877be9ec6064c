/*
 * Inbox window with two tabs, one for friend messages and one for system messages, each filled
 * from InBoxManager's lists. currentSelectPage is shared: tab clicks set it, and OnEnable reads it
 * to decide which list to ask the server to check. Each check's callback calls
 * RefreshFriendMessage or RefreshSystemMessage, which clear old rows, lay out one prefab per
 * message, then reset the scroll view at frame end. Update shows a dot on each tab whose list is
 * not empty.
 */
using UnityEngine;
using System.Collections;
using KiiCorp.Cloud.Storage;

public class InBoxUI : MonoBehaviour
{

    [SerializeField]
    GameObject friendsMessagePrefab;

    [SerializeField]
    GameObject systemMessagePrefab;

    [SerializeField]
    Transform friendMessages;

    [SerializeField]
    Transform systemMessages;

    [SerializeField]
    GameObject inBoxUI;

    [SerializeField]
    GameObject detailSystemMessage;

    [SerializeField]
    GameObject specialSystemMessageDetail;

    [SerializeField]
    GameObject closeButton;

    [SerializeField]
    GameObject friendMessageButton;
    
    [SerializeField]
    GameObject systemMessageButton;
    
    [SerializeField]
    Transform selectFrame;

    /// <summary>
    /// 0 is the friend tab and 1 the system tab. It defaults to 0, so the first opening loads
    /// friend messages.
    /// </summary>
    private int currentSelectPage;

    /// <summary>
    /// Rows run top-down: row n sits at y = 284 - 214n, so row 0 is at 284 and row 2 at -144.
    /// </summary>
    private float messageSpaceY = -214f;

    private float messageStartY = 284f;

    private Color32 selectColor = new Color32(244, 204, 134, 255);

    private Color32 normalColor = new Color32(237, 227, 200, 255);

    private static InBoxUI instance;

    public static InBoxUI SharedInstance
    {
        get
        {
            if (instance == null)
            {
                // Found by the object name "InBox" on first use, with no null check on the lookup.
                instance = GameObject.Find("InBox").GetComponent<InBoxUI>();
            }

            return instance;
        }
    }

    void Start()
    {
        UIEventListener.Get(closeButton).onClick += delegate (GameObject button)
        {
            GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
            gameObject.SetActive(false);
        };
        
        UIScale();

        UIEventListener.Get(friendMessageButton).onClick += MessageButtonClick;
        UIEventListener.Get(systemMessageButton).onClick += MessageButtonClick;
    }

    void Update()
    {

        // Rechecked every frame, so a dot shows as soon as its list gains a message.
        if (InBoxManager.SharedInstance.FriendsMessages.Count > 0)
        {
            friendMessageButton.transform.FindChild("dot").gameObject.SetActive(true);
        }
        else
        {
            friendMessageButton.transform.FindChild("dot").gameObject.SetActive(false);
        }

        if (InBoxManager.SharedInstance.SystemMessages.Count > 0)
        {
            systemMessageButton.transform.FindChild("dot").gameObject.SetActive(true);
        }
        else
        {
            systemMessageButton.transform.FindChild("dot").gameObject.SetActive(false);
        }
    }
    
     void MessageButtonClick(GameObject button)
    {
        switch (button.name)
        {
            case "FriendMessageButton":
                // A click on the tab already selected returns early, skipping the sound and the
                // frame move.
                if (currentSelectPage == 0)
                {
                    return;
                }

                friendMessageButton.transform.FindChild("Label").GetComponent<UILabel>().color = selectColor;
                systemMessageButton.transform.FindChild("Label").GetComponent<UILabel>().color = normalColor;

                    // Rebuilds rows from InBoxManager's current list; no new server check is made
                    // on a tab click.
                    RefreshFriendMessage();
                

               
                break;
            case "SystemMessageButton":
                
                if (currentSelectPage == 1)
                {
                    return;
                }

                friendMessageButton.transform.FindChild("Label").GetComponent<UILabel>().color = normalColor;
                systemMessageButton.transform.FindChild("Label").GetComponent<UILabel>().color = selectColor;

                RefreshSystemMessage();
               
                break;
        }

        GameSoundManager.SharedInstance.GetSound("BtnClick").Play();

        // The highlight frame jumps to the clicked tab button.
        selectFrame.localPosition = button.transform.localPosition;
    }

    public void RefreshFriendMessage()
    {
        friendMessages.gameObject.SetActive(true);
        systemMessages.gameObject.SetActive(false);

        // Set before rebuilding, so the next OnEnable checks this tab.
        currentSelectPage = 0;

        // Old rows are removed first, so the new row indexes and positions start again at 0.
        ClearOldMessage("Friends");

        for (int i = 0; i < InBoxManager.SharedInstance.FriendsMessages.Count; i++)
        {
            AddFriendsMessage(InBoxManager.SharedInstance.FriendsMessages[i],i);
        }
       
        StartCoroutine(RefreshScrollView());
    }

    public void RefreshSystemMessage()
    {
        friendMessages.gameObject.SetActive(false);
        systemMessages.gameObject.SetActive(true);

        currentSelectPage = 1;

        ClearOldMessage("System");

        for (int i = 0; i < InBoxManager.SharedInstance.SystemMessages.Count; i++)
        {
            AddSystemMessage(InBoxManager.SharedInstance.SystemMessages[i],i);
        }

        StartCoroutine(RefreshScrollView());

    }

    void OnEnable()
    {
        // The slide-in tween restarts from its beginning on every opening.
        GetComponent<TweenPosition>().ResetToBeginning();
        GetComponent<TweenPosition>().Play();

        // Both branches show the server wait. If a check is already running, no new check or
        // callback is added, and its own callback fills the list.
        if (currentSelectPage == 0)//好友消息
        {
            if (!InBoxManager.SharedInstance.IsCheckingFriendsMessage)
            {
                ServerManager.SharedInstance.WaitingForServerResponce();
                System.Action afterFriendsMsgCheck = () =>
                {
                    RefreshFriendMessage();
                };

                InBoxManager.SharedInstance.CheckFriendsMessage(afterFriendsMsgCheck);
            }
            else
            {
                ServerManager.SharedInstance.WaitingForServerResponce();
            }
        }
        else if(currentSelectPage == 1)
        {
            if (!InBoxManager.SharedInstance.IsCheckingSystemMessage)
            {
                ServerManager.SharedInstance.WaitingForServerResponce();
                System.Action afterSystemMessageCheck = () =>
                {
                    RefreshSystemMessage();
                };

                InBoxManager.SharedInstance.CheckSystemMessage(afterSystemMessageCheck);
            }
            else
            {
                ServerManager.SharedInstance.WaitingForServerResponce();
            }
        }
        
    }

    private void UIScale()
    {
        float boardScale = UIHelper.GetAdjustValue(1f, 0.8f);
        inBoxUI.transform.localScale = new Vector3(boardScale, boardScale, boardScale);
    }


    void AddFriendsMessage(KiiObject message, int number)
    {
        GameObject messageUI = Instantiate(friendsMessagePrefab);

        messageUI.transform.SetParent(friendMessages);

        // The index gives the row slot, using messageStartY and messageSpaceY.
        messageUI.transform.localPosition = new Vector3(0, messageStartY + messageSpaceY * number, 0);
        messageUI.transform.localScale = new Vector3(1, 1, 1);

        messageUI.GetComponent<FriendMessageUI>().AssignMessageContent(message);

    }

    void AddSystemMessage(KiiObject message, int number)
    {
        GameObject messageUI = Instantiate(systemMessagePrefab);

        messageUI.transform.SetParent(systemMessages);

        messageUI.transform.localPosition = new Vector3(0, messageStartY + messageSpaceY * number, 0);
        messageUI.transform.localScale = new Vector3(1, 1, 1);

        messageUI.GetComponent<SystemMessageUI>().AssignMessageContent(message);
    }


    public void OpenDetailSystemMessage(KiiObject message)
    {
        // The message's "Special" flag picks which detail panel opens.
        if (message.GetBoolean("Special"))
        {
            specialSystemMessageDetail.SetActive(true);

            specialSystemMessageDetail.GetComponent<OtherMessageDetailUI>().AssignDetailInfo(message);
        }
        else
        {
            detailSystemMessage.SetActive(true);

            detailSystemMessage.GetComponent<SystemMessageDetailUI>().AssignDetailInfo(message);
        }


    }

    /// <summary>
    /// Any other type string does nothing. Unity's Destroy takes effect only at the end of the
    /// frame, so childCount stays the same through the loop, and SetActive(false) hides each row
    /// right away.
    /// </summary>
    void ClearOldMessage(string type)
    {
        if (type == "Friends")
        {
            for (int i = 0; i < friendMessages.childCount; i++)
            {
                GameObject message = friendMessages.GetChild(i).gameObject;
                message.SetActive(false);

                Destroy(message);
            }
        }
        else if (type == "System")
        {
            for (int i = 0; i < systemMessages.childCount; i++)
            {
                GameObject message = systemMessages.GetChild(i).gameObject;
                message.SetActive(false);

                Destroy(message);
            }
        }

    }

    IEnumerator RefreshScrollView()
    {
        // Waiting until the end of the frame lets the new rows exist before the scroll view
        // resets.
        yield return new WaitForEndOfFrame();

        friendMessages.GetComponent<UIScrollView>().ResetPosition();
    }
}
