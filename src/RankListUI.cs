/*
 * Shows two leaderboard pages, total and zodiac, in one panel. RankManager holds the downloaded
 * lists and the player's rank values, and this class turns them into prefab rows. Each page's rows
 * are tracked in their own list so a refresh can destroy and rebuild them. currentPage decides
 * what the refresh button reloads. Requests are asynchronous: the waiting overlay is shown before
 * a request and hidden inside one of its callbacks, and the player's own row is always built from
 * local data.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankListUI : MonoBehaviour 
{
	/// <summary>
	/// These are never assigned in this class, so they stay 0 and rows start at x 0, y 0.
	/// </summary>
	float startX;
	float startY;
	
	/// <summary>
	/// Row i sits at startY + i * deltaY, so row 3 is placed at y -330.
	/// </summary>
	float deltaY = -110;
	
	Color32 selectColor = new Color32(244, 204, 134, 255);
	Color32 normalColor = new Color32(237, 227, 200, 255);
	
	
	/// <summary>
	/// These hold the rows created for each page. The clear methods destroy every one before a
	/// rebuild so old rows never pile up.
	/// </summary>
	List<GameObject> totalRankUserItemList = new List<GameObject>();
	List<GameObject> zodiacRankUserItemList = new List<GameObject>();
	
	/// <summary>
	/// This is either "Total" or "Zodiac". RefreshRankInfo branches on it, so any other value makes
	/// the refresh button do nothing but play the click sound.
	/// </summary>
	private string currentPage;
	
	
	//GameObject
	[SerializeField]
	GameObject rankUI;
	
	[SerializeField]
	GameObject closeButton;
	[SerializeField]
	Transform totalRankUserList;
	[SerializeField]
	Transform zodiacRankUserList;
	[SerializeField]
	GameObject rankUserItemPrefab;
	
	[SerializeField]
	GameObject totalRankButton;
	[SerializeField]
	GameObject zodiacRankButton;
	
	[SerializeField]
	Transform selectFrame;
	
	[SerializeField]
	GameObject myRankInfo;
	
	
	
	[SerializeField]
	GameObject waitingResponce;
	
	[SerializeField]
	GameObject refreshButton;
	
	[SerializeField]
	UIDragScrollView dragArea;
	
	[SerializeField]
	UILabel zodiacLabel;
	
	// Use this for initialization
	void Start () 
	{
		currentPage = "Total";
		
		UIEventListener.Get(refreshButton).onClick += RefreshRankInfo;
	
		UIEventListener.Get(closeButton).onClick += ClosePage;
		
		UIEventListener.Get(zodiacRankButton).onClick += ShowZodiacRankPage;
		UIEventListener.Get(totalRankButton).onClick += ShowTotalRankPage;
		
		
		UIScale();
		
		// With no cached total list, the player's row is hidden and the overlay stays up until the
		// list callback fires. The my-rank callback only re-shows the player's row.
		if(RankManager.SharedInstance.TotalRankUserList.Count==0)
		{
			myRankInfo.SetActive(false);
		
			waitingResponce.SetActive(true);
			
			RankManager.SharedInstance.GetMyTotalRankValue(()=>
			{
				RefreshMyTotalRankInfo();
			});
			
			RankManager.SharedInstance.RefreshTotalRankList(()=>
			{
				RefreshTotalRankList();
				
				waitingResponce.SetActive(false);

			});
		}
		else
		{	
			// A cached list is drawn at once from the cache, and then only the player's own rank
			// is refetched.
			RefreshTotalRankList();
		
			RankManager.SharedInstance.GetMyTotalRankValue(()=>
			{
				RefreshMyTotalRankInfo();
			});
		}
		
		
		
		
		// Hidden because the panel opens on the total page, where no zodiac name applies.
		zodiacLabel.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	//for open tween open animation
	void OnEnable()
	{
		//check if current tutorial index is rank , then skip open animation
		if(TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag =="Rank")
		{
			// During the tutorial step tagged "Rank", the open tween is skipped and the panel is
			// snapped to its end position so it is in place immediately.
			GetComponent<TweenPosition>().enabled = false;
			transform.localPosition = GetComponent<TweenPosition>().to;
		}
		else
		{
			// Otherwise the tween is rewound and replayed on every enable, including each reopen
			// after ClosePage.
			GetComponent<TweenPosition>().ResetToBeginning();
			GetComponent<TweenPosition>().Play();
		}
	}
	
	void RefreshMyTotalRankInfo()
	{
		myRankInfo.SetActive(true);
		AssignMyTotalRankInfo();
	}
	
	void RefreshMyZodiacRankInfo()
	{
		myRankInfo.SetActive(true);
		AssignMyZodiacRankInfo();
	}
	
	void RefreshRankInfo(GameObject button)
	{
		
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
		// On the zodiac page the overlay is hidden when the my-rank request returns; on the total
		// page it is hidden when the list returns. Either way, the other request may still be
		// pending.
		if(currentPage == "Zodiac")
		{
			waitingResponce.SetActive(true);

			RankManager.SharedInstance.RefreshZodiacRankUserList(()=>
			{
				RefreshZodiacRankList();
			});
			
			RankManager.SharedInstance.GetMyZodiacRankValue(()=>
			{
				RefreshMyZodiacRankInfo();
				waitingResponce.SetActive(false);

			});
		}
		else if(currentPage == "Total")
		{
			waitingResponce.SetActive(true);

			RankManager.SharedInstance.GetMyTotalRankValue(()=>
			{
				RefreshMyTotalRankInfo();
			});
			
			RankManager.SharedInstance.RefreshTotalRankList(()=>
			{
				RefreshTotalRankList();
				waitingResponce.SetActive(false);
			});
		}
	}
	
	void ShowTotalRankPage(GameObject button)
	{
		totalRankButton.transform.FindChild("Label").GetComponent<UILabel>().color = selectColor;
		zodiacRankButton.transform.FindChild("Label").GetComponent<UILabel>().color = normalColor;
		
		zodiacLabel.gameObject.SetActive(false);
			
		// Moves the highlight frame onto the clicked tab.
		selectFrame.localPosition = button.transform.localPosition;		
		
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
		totalRankUserList.gameObject.SetActive(true);
		zodiacRankUserList.gameObject.SetActive(false);
		currentPage = "Total";
		
		// The shared drag area is pointed at the visible page's scroll view, so drags scroll the
		// list that is shown.
		dragArea.scrollView = totalRankUserList.GetComponent<UIScrollView>();
		
		if(RankManager.SharedInstance.TotalRankUserList.Count==0)
		{
			myRankInfo.SetActive(false);
	
			waitingResponce.SetActive(true);
		
			RankManager.SharedInstance.RefreshTotalRankList(()=>
			{
				waitingResponce.SetActive(false);
				RefreshTotalRankList();
			});
			
			RankManager.SharedInstance.GetMyTotalRankValue(()=>
			{
				RefreshMyTotalRankInfo();
			});
		}
		else
		{			
			// Rows are built from the cache only if this page has none yet. Existing rows are kept
			// until the list is refetched below.
			if(totalRankUserItemList.Count==0)
			{
				RefreshTotalRankList();
			}
			
			RankManager.SharedInstance.GetMyTotalRankValue(()=>
			{
				RefreshMyTotalRankInfo();
				
				// For example, a value of 42 refetches and redraws the total list, while 150
				// leaves the current rows as they are.
				if(RankManager.SharedInstance.MyTotalRankValue>100)//can not get real ranking out of 100
				{

				}
				else
				{				
					RankManager.SharedInstance.RefreshTotalRankList(()=>
					{
						RefreshTotalRankList();
					});
				}
			});
		}
	}
	
	void ShowZodiacRankPage(GameObject button)
	{
		totalRankButton.transform.FindChild("Label").GetComponent<UILabel>().color = normalColor;
		zodiacRankButton.transform.FindChild("Label").GetComponent<UILabel>().color = selectColor;
		
		zodiacLabel.gameObject.SetActive(true);
		// The label shows the zodiac name for the player's own ZodiacID.
		zodiacLabel.text = ZodiacUtil.GetZodiacNameByID(User.Me.ZodiacID);
		
		selectFrame.localPosition = button.transform.localPosition;
		
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
		totalRankUserList.gameObject.SetActive(false);
		zodiacRankUserList.gameObject.SetActive(true);
		currentPage = "Zodiac";
		
		dragArea.scrollView = zodiacRankUserList.GetComponent<UIScrollView>();
		
		if(RankManager.SharedInstance.ZodiacRankUserList.Count==0)
		{
			myRankInfo.SetActive(false);

			waitingResponce.SetActive(true);
			
			RankManager.SharedInstance.RefreshZodiacRankUserList(()=>
			{
				waitingResponce.SetActive(false);
				RefreshZodiacRankList();
			});
			
			RankManager.SharedInstance.GetMyZodiacRankValue(()=>
			{
				RefreshMyZodiacRankInfo();
			});
		}
		else
		{			
			// Unlike the total page, no list refetch follows here; only the player's zodiac rank
			// is refreshed.
			if(zodiacRankUserItemList.Count == 0)
			{
				RefreshZodiacRankList();
			}
			
			RankManager.SharedInstance.GetMyZodiacRankValue(()=>
			{
				RefreshMyZodiacRankInfo();
			});
		}
	}
	
	void ClosePage(GameObject button)
	{
		// Only deactivates the panel. On reopen, OnEnable replays the tween, but Start does not
		// run again, so the rows and currentPage survive.
		this.gameObject.SetActive(false);
	}
	
	
	void UIScale()
	{
		// The factor from UIHelper.GetAdjustValue is applied equally on all three axes.
		float currentUIScale = UIHelper.GetAdjustValue(1.0f,0.8f); //the  init ui scale is 0.8 in the original resolution
		rankUI.transform.localScale = new Vector3(currentUIScale, currentUIScale, currentUIScale);			
	}
	
	void AssignMyTotalRankInfo()
	{
		// Builds the player's row from local hero and user data, with MyTotalRankValue as the
		// rank.
		RankUser myInfo = new RankUser();
		myInfo.AssignRankUserInfo(User.Me.UserName,
					 HeroManager.SharedInstance.UnlockedHeroNumber,
					 HeroManager.SharedInstance.GetCurrentTeamPower(),
					 User.Me.EndlessModeHighScore,
					 User.Me.ZodiacID,
					 RankManager.SharedInstance.MyTotalRankValue,
					 User.Me.HeadIconID
			);	
			
			myRankInfo.GetComponent<RankItemUI>().AssignRankUser(myInfo);	
	}
	
	void AssignMyZodiacRankInfo()
	{
		RankUser myInfo = new RankUser();
		myInfo.AssignRankUserInfo(User.Me.UserName,
					 HeroManager.SharedInstance.UnlockedHeroNumber,
					 HeroManager.SharedInstance.GetCurrentTeamPower(),
					 User.Me.EndlessModeHighScore,
					 User.Me.ZodiacID,
					 RankManager.SharedInstance.MyZodiacRankValue,
					 User.Me.HeadIconID
		);

		myRankInfo.GetComponent<RankItemUI>().AssignRankUser(myInfo);	
	}


	
	void RefreshTotalRankList()
	{
		// The old rows are destroyed first, so calling this again, for instance after a refetch,
		// leaves exactly one row per list entry.
		ClearCurrentTotalList();
		
		for (int i = 0; i < RankManager.SharedInstance.TotalRankUserList.Count; i++) 
		{			
			GameObject userItem = Instantiate(rankUserItemPrefab) as GameObject;
			userItem.transform.parent = totalRankUserList.FindChild("BetterGrid");
			userItem.transform.localScale = new Vector3(1, 1, 1);
			
			userItem.transform.localPosition = new Vector3(startX, startY+i* deltaY, 0);
			
			// Any entry whose DisplayName equals the player's name, including duplicates, is drawn
			// from local data with MyTotalRankValue instead of the server entry.
			if(RankManager.SharedInstance.TotalRankUserList[i].DisplayName==User.Me.UserName)
			{
				RankUser myInfo = new RankUser();
				myInfo.AssignRankUserInfo(User.Me.UserName,
					 HeroManager.SharedInstance.UnlockedHeroNumber,
					 HeroManager.SharedInstance.GetCurrentTeamPower(),
					 User.Me.EndlessModeHighScore,
					 User.Me.ZodiacID,
					 RankManager.SharedInstance.MyTotalRankValue,
					 User.Me.HeadIconID
					);	
					
					userItem.GetComponent<RankItemUI>().AssignRankUser(myInfo);	
			}
			else
			{
				userItem.GetComponent<RankItemUI>().AssignRankUser(RankManager.SharedInstance.TotalRankUserList[i]);	
			}
		
			totalRankUserItemList.Add(userItem);
			
			// Rows 1, 3, 5 and so on get the alternate sprite, while even rows keep the prefab's
			// sprite.
			if(i%2 == 1)//switch the background color
			{
				userItem.GetComponent<UISprite>().spriteName = "UI_u_1_2";
			}
		}
		
		// The grid's ReInitialize is deferred through UIHelper.FrameEndUIAdjust rather than called
		// as soon as all rows are parented.
		StartCoroutine(UIHelper.FrameEndUIAdjust(()=>{ 	totalRankUserList.FindChild("BetterGrid").GetComponent<UIBetterGrid>().ReInitialize();}));		
	}
	
	void ClearCurrentTotalList()
	{
		foreach(var userItem in totalRankUserItemList)
		{
			// Destroy takes effect at the end of the frame, but the list is cleared right away so
			// the new rows are tracked on their own.
			Destroy(userItem);
		}
		totalRankUserItemList.Clear();
	}
	
	/// <summary>
	/// Mirrors RefreshTotalRankList for the zodiac list, using MyZodiacRankValue for the player's
	/// own row.
	/// </summary>
	void RefreshZodiacRankList()
	{
		ClearZodiacRankList();
		
		for (int i = 0; i < RankManager.SharedInstance.ZodiacRankUserList.Count; i++) 
		{			
			GameObject userItem = Instantiate(rankUserItemPrefab) as GameObject;
			userItem.transform.parent = zodiacRankUserList.FindChild("BetterGrid");
			userItem.transform.localScale = new Vector3(1, 1, 1);
			
			userItem.transform.localPosition = new Vector3(startX, startY+i* deltaY, 0);
			
			if(RankManager.SharedInstance.ZodiacRankUserList[i].DisplayName == User.Me.UserName)
			{
				RankUser myInfo = new RankUser();
				myInfo.AssignRankUserInfo(User.Me.UserName,
					 HeroManager.SharedInstance.UnlockedHeroNumber,
					 HeroManager.SharedInstance.GetCurrentTeamPower(),
					 User.Me.EndlessModeHighScore,
					 User.Me.ZodiacID,
					 RankManager.SharedInstance.MyZodiacRankValue,
					 User.Me.HeadIconID
					);	
					
					userItem.GetComponent<RankItemUI>().AssignRankUser(myInfo);	
			}
			else
			{
				userItem.GetComponent<RankItemUI>().AssignRankUser(RankManager.SharedInstance.ZodiacRankUserList[i]);				
			}
			
			zodiacRankUserItemList.Add(userItem);
			
			if(i%2 == 1)
			{
				userItem.GetComponent<UISprite>().spriteName = "UI_u_1_2";
			}
		}

		StartCoroutine(UIHelper.FrameEndUIAdjust(()=>{ 	zodiacRankUserList.FindChild("BetterGrid").GetComponent<UIBetterGrid>().ReInitialize();}));		
	}
	
	void ClearZodiacRankList()
	{
		foreach(var userItem in zodiacRankUserItemList)
		{
			Destroy(userItem);
		}
		zodiacRankUserItemList.Clear();
	}
}
