/*
 * Builds the scrolling list of heroes that can be lent for endless mode. Friends' best heroes come
 * first, one item per friend other than the player, then recommended users' heroes below them,
 * skipping repeated IDs, the player and anyone already a friend. Items stack downward from y 320
 * in 180-unit steps, and both sets are kept in the public lists so the next friend refresh can
 * destroy them. After each build the scroll view is reset at the end of the frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FriendHeroListUI : MonoBehaviour {

    [SerializeField]
    private GameObject friendHeroItemPrefab;

    /// <summary>
    /// Never assigned here, so it keeps 0 and each item sits at local x 0.
    /// </summary>
    private float startX;

    private float startY = 320;

    private float deltaY = -180;

    public List<GameObject> CurrentFriendList = new List<GameObject>();

    public List<GameObject> CurrentRecommendList = new List<GameObject>();


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void RefreshFriendHeroList()
    {
        // Destroys both friend and recommended items; RefreshRecommendUserList clears nothing
        // itself, and the callers shown run it right after this method.
        ClearCurrentList();

        #region 移除好友列表中的自己
        List<User> FriendListClone = new List<User>();
        for (int i = 0; i < FriendsManager.SharedInstance.MyFriendList.Count; i++)
        {
            User tmpUser = FriendsManager.SharedInstance.MyFriendList[i];
            // The player is dropped by UserID in case they appear in their own friend list.
            if (tmpUser.UserID != User.Me.UserID)
            {
                FriendListClone.Add(tmpUser);
            }
        }
        #endregion

        for (int i = 0; i < FriendListClone.Count; i++)
        {
            User user = FriendListClone[i];
            HeroInfo FriendHero = user.FriendBestHero;
            
            GameObject FriendHeroItem = Instantiate(friendHeroItemPrefab) as GameObject;
            FriendHeroItem.transform.SetParent(this.transform);
            FriendHeroItem.transform.localScale = new Vector3(1, 1, 1);
            // Row i sits at 320 - 180 * i, e.g. i 2 gives y -40.
            FriendHeroItem.transform.localPosition = new Vector3(startX, startY + i * deltaY, 0);

            FriendHeroItem.GetComponent<FriendHeroUI>().AssignFriendHero(FriendHero, false);
            
            CurrentFriendList.Add(FriendHeroItem);
        }

        StartCoroutine(ResetPosition());
    }

    public void RefreshRecommendUserList()
    {
        #region 移除推荐列表中重复的用户以及已经存在于好友列表中的用户
        List<User> recommendListClone = new List<User>();
        for (int i = 0; i < FriendsManager.SharedInstance.RecommendUserList.Count; i++)
        {
            User user = FriendsManager.SharedInstance.RecommendUserList[i];
            // Checking the clone drops repeated IDs and keeps the first one.
            if (!recommendListClone.Exists(usr => usr.UserID == user.UserID) 
                && User.Me.UserID != user.UserID 
                && !FriendsManager.SharedInstance.MyFriendList.Exists(usr => usr.UserID == user.UserID))
            {
                recommendListClone.Add(FriendsManager.SharedInstance.RecommendUserList[i]);
            }
        }
        #endregion

        for (int i = 0; i < recommendListClone.Count; i++)
        {
            User user = recommendListClone[i];
            HeroInfo FriendHero = user.FriendBestHero;

            GameObject FriendHeroItem = Instantiate(friendHeroItemPrefab) as GameObject;
            FriendHeroItem.transform.SetParent(this.transform);
            FriendHeroItem.transform.localScale = new Vector3(1, 1, 1);
            // Offset by the friend count so recommended rows continue below friends, e.g. with 3
            // friends the first recommended row is at y -220.
            FriendHeroItem.transform.localPosition = new Vector3(startX, startY + (i + CurrentFriendList.Count) * deltaY, 0);

            // Passing true marks these heroes as strangers, which doubles their lend price when a
            // run starts.
            FriendHeroItem.GetComponent<FriendHeroUI>().AssignFriendHero(FriendHero, true);

            CurrentRecommendList.Add(FriendHeroItem);
        }

        StartCoroutine(ResetPosition());
    }

    /// <summary>
    /// 清空当前的好友列表
    /// </summary>
    void ClearCurrentList()
    {
        foreach (GameObject item in CurrentFriendList)
        {
            Destroy(item);
        }

        foreach (GameObject item in CurrentRecommendList)
        {
            Destroy(item);
        }

        // The lists are emptied so destroyed items are not placed or cleared again.
        CurrentFriendList.Clear();
        CurrentRecommendList.Clear();
    }

    private IEnumerator ResetPosition()
    {
        // Waits until the end of the frame in which the new items were added before resetting the
        // scroll view.
        yield return new WaitForEndOfFrame();

        gameObject.GetComponent<UIScrollView>().ResetPosition();
    }
}
