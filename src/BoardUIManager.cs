/*
 * Slides a board panel on and off screen with its TweenPosition, and scales and places it to suit
 * the screen through UIHelper.GetAdjustValue. It also wires the board's buttons to open the friend
 * search page or reload the friend list. IsHide records which way the board was last sent, and
 * Start always begins with the board hidden. A friend refresh shows a waiting indicator, calls
 * FriendsManager.RefreshMyFriendList, and hides the indicator in the RefreshFriendListUI callback
 * once the friend page has rebuilt.
 */
using UnityEngine;
using System;

public class BoardUIManager : MonoBehaviour
{
    /// <summary>
    /// Cached singleton filled on first use by SharedInstance; it stays null while no object named
    /// "BoardUIManager" exists.
    /// </summary>
    private static BoardUIManager instance;

    [SerializeField]
    GameObject contestButton;

    [SerializeField]
    GameObject friendButton;

    [SerializeField]
    GameObject searchFriendButton;

    [SerializeField]
    GameObject hideButton;

    [SerializeField]
    Transform arrow;

    [SerializeField]
    GameObject refreshButton;

    [SerializeField]
    GameObject friendsWaiting;

    [SerializeField]
    GameObject contestPage;

    [SerializeField]
    GameObject friendPage;

    [SerializeField]
    GameObject searchFriendPage;

    [SerializeField]
    Transform boardUI;

    [SerializeField]
    GameObject selectFrame;

    [SerializeField]
    GameObject worldRank;

    [SerializeField]
    Color32 buttonOnLabelColor;

    [SerializeField]
    Color32 buttonOffLabelColor;

    [SerializeField]
    UIDragScrollView dragArea;


    /// <summary>
    /// Finds the scene object by its exact name and caches its component. When the lookup fails it
    /// logs and returns null, and it tries again on each later access.
    /// </summary>
    public static BoardUIManager SharedInstance
    {
        get
        {
            if (instance == null)
            {

                GameObject board = GameObject.Find("BoardUIManager");


                if (board != null)
                {
                    instance = board.GetComponent<BoardUIManager>();
                }
                else
                {
                    Debuger.Log("BoardUIManager GameObject Not found");
                }
            }
            return instance;
        }
    }


    /// <summary>
    /// True while the board is hidden or tweening toward the hidden position; set by Start and by
    /// the hide button toggle.
    /// </summary>
    public bool IsHide { get; private set; }

    // Use this for initialization  
    void Start()
    {
        // The contest and friend buttons share ButtonClick, but its switch has no case for their
        // names, so for them it only plays the click sound.
        UIEventListener.Get(contestButton).onClick += ButtonClick;
        UIEventListener.Get(friendButton).onClick += ButtonClick;
        UIEventListener.Get(searchFriendButton).onClick += ButtonClick;
        UIEventListener.Get(refreshButton).onClick += ButtonClick;
        // Each click flips between the two states, so IsHide matches the requested position once
        // the handler returns.
        UIEventListener.Get(hideButton).onClick += delegate (GameObject button)
        {
            if (IsHide)
            {
                ShowBoard();
                IsHide = false;
            }
            else
            {
                IsHide = true;
                HideBoard();
            }
        };

        // Layout is adjusted before the first hide, so the tween starts from the scaled and placed
        // board.
        UIAdjust();

        // The board starts hidden, and IsHide must agree so that the first toggle click shows it.
        IsHide = true;
        HideBoard();

        // The friend list only loads here once the game has started. The waiting indicator stays
        // on until the callback runs RefreshFriendListUI.
        if(GameManager.SharedInstance.IsGameStart)
        {
            friendsWaiting.SetActive(true);

            Action afterFriendsCheck = () =>
            {
                RefreshFriendListUI();
            };

            FriendsManager.SharedInstance.RefreshMyFriendList(afterFriendsCheck);
        }
    }

    // Update is called once per frame  
    void Update()
    {

    }

    void ButtonClick(GameObject button)
    {
        GameSoundManager.SharedInstance.GetSound("BtnClick").Play();

        switch (button.name)
        {
            case "SearchFriendButton":
                searchFriendPage.SetActive(true);
                break;

            case "RefreshButton":
                // A click during a running refresh is ignored, so no second request or callback is
                // started.
                if (FriendsManager.SharedInstance.IsRefreshingFriends)
                {
                    return;
                }

                friendsWaiting.SetActive(true);

                Action afterFriendsCheck = () =>
                {
                    RefreshFriendListUI();
                };

                FriendsManager.SharedInstance.RefreshMyFriendList(afterFriendsCheck);

                break;


        }

    }

    /// <summary>
    /// Callback end of a friend refresh: it clears the waiting indicator, then asks MyFriendPageUI
    /// to rebuild its rows.
    /// </summary>
    public void RefreshFriendListUI()
    {
        friendsWaiting.SetActive(false);

        friendPage.GetComponent<MyFriendPageUI>().RefreshFriendListUI();
    }

    /// <summary>
    /// Runs the grid re-init and the scroll reset inside the coroutine from
    /// UIHelper.FrameEndUIAdjust rather than right away.
    /// </summary>
    public void ResetFriendListGrid()
    {

        Action afterUIReset = () =>
        {
            friendPage.transform.FindChild("BetterGrid").GetComponent<UIBetterGrid>().ReInitialize();
            friendPage.GetComponent<UIScrollView>().ResetPosition();
        };

        StartCoroutine(UIHelper.FrameEndUIAdjust(afterUIReset));
    }


    public void HideBoard()
    {
        GetComponent<TweenPosition>().enabled = true;

        // The hidden x is one of two values picked by GetAdjustValue, 998 or 784. ShowBoard plays
        // this same tween in reverse to return to its start.
        float boardPosX = UIHelper.GetAdjustValue(998f, 784f);

        GetComponent<TweenPosition>().to = new Vector3(boardPosX, 0, 0);
        GetComponent<TweenPosition>().PlayForward();
        GetComponent<TweenPosition>().SetOnFinished(
            delegate ()
            {
                // Once the slide ends, the arrow turns 180 degrees to point back the other way.
                arrow.localRotation = Quaternion.Euler(0f, 0f, 180f);
            }
        );
    }

    public void ShowBoard()
    {
        GetComponent<TweenPosition>().enabled = true;

        GetComponent<TweenPosition>().PlayReverse();
        GetComponent<TweenPosition>().SetOnFinished(
            delegate ()
            {
                arrow.localRotation = Quaternion.Euler(0f, 0f, 0f);
                // After the board is shown, the drag area is bound to the friend page scroll view,
                // so dragging the board scrolls the list.
                dragArea.scrollView = friendPage.GetComponent<UIScrollView>();
            }
        );
    }


    private void UIAdjust()
    {
        // Uniform scale of 1 or 0.8 on all axes, paired with matching position values picked the
        // same way.
        float boardScale = UIHelper.GetAdjustValue(1f, 0.8f);

        boardUI.localScale = new Vector3(boardScale, boardScale, boardScale);

        float boardPosX = UIHelper.GetAdjustValue(618f, 433f);
        float boardPosY = UIHelper.GetAdjustValue(108f, 190f);

        boardUI.localPosition = new Vector3(boardPosX, boardPosY, 0);
    }
}
