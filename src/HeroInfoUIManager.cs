/*
 * Drives the hero roster screen. Start builds one clickable head per hero from HeroManager's
 * grade-sorted list into a scrollable grid, keyed by hero ID. It then shows either the princess
 * panel (ID 0) or the hero panel, plus the 3D model that matches FocusID. Clicking a head parses
 * its ID from the object name, switches panels and models, and updates FocusID, while the sort
 * buttons toggle which heads are active. Later OnEnable calls rebuild the heads and re-place the
 * selection frame, and several steps branch on TutorialManager's current tutorial tag to advance
 * guided steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 勇者信息UI界面
/// </summary>
public class HeroInfoUIManager : MonoBehaviour 
{
	/// <summary>
	/// Resolved lazily on first access by finding the scene object named HeroInfoUIManager.
	/// </summary>
	private static HeroInfoUIManager instance;
	public static HeroInfoUIManager SharedInstance
	{
		get
		{
			if(null == instance)
			{
				instance = GameObject.Find("HeroInfoUIManager").GetComponent<HeroInfoUIManager>();
			}
			return instance;
		}
	}
	[SerializeField]
	private Transform heroHeadsParentT;
	[SerializeField]
	private Transform heroHeadPrefab;
	// 勇者选中框
	[SerializeField]
	private GameObject heroHeadSelectedFrame;

	// 后退按钮

	[SerializeField]
	private GameObject backButton;
	// 排序按钮
	[SerializeField]
	private GameObject unlockedButton;
	[SerializeField]
	private GameObject lockedButton;
	[SerializeField]
	private GameObject allHeroButton;

	/// <summary>
	/// Parent of the 3D show models, looked up in Awake by the scene name HeroModelsInHeroInfoUI.
	/// </summary>
	private Transform heroShowList;

	[SerializeField]
	private GameObject sortButtonSelectFrame;
	// 勇女信息UI
	[SerializeField]
	private GameObject princessUI;
	// 英雄信息UI
	[SerializeField]
	private GameObject heroInfoUI;

	[SerializeField]
	private GameObject rankUpEffect;
	[SerializeField]
	private GameObject levelUpEffect;

	// 储存当前所有英雄的头像GameObject和对应的ID
	Dictionary<int, GameObject> allHeroHeadsIDPair;

	/// <summary>
	/// Head layout puts head i at x = heroHeadStartX + 200 * i and y = -530. The selection frame
	/// uses the same formula, so changing the spacing moves both.
	/// </summary>
	private float heroHeadStartX;
	private float heroHeadStartY = -530f;
	private float heroHeadXSpacing = 200f;

    //判断是否在初始化
    bool isInitialized;

	/// <summary>
	/// Hero whose details are shown, where 0 means the princess. It is set by head clicks,
	/// SetFocusID or the RankUp tutorial, and read again whenever the page is re-enabled.
	/// </summary>
	public int FocusID
	{
		get;
		private set;
	}
	// 待显示状态的头像数量
	public int ActivedHeroHeadNumber
	{
		// Counts the heads currently active, which are the ones passing the last sort filter. The
		// drag-finished handler compares this count against a threshold.
		get
		{
			int amounts = 0;
			foreach(KeyValuePair<int, GameObject> pair in allHeroHeadsIDPair)
			{
				if (pair.Value.activeSelf)
				{
					amounts += 1;
				}
			}
			return amounts;
		}
	}
	// Use this for initialization
	void Awake ()
	{
        heroShowList = GameObject.Find("HeroModelsInHeroInfoUI").transform;

	}
	
    void Start()
    {
        // The head dictionary is created here, and Unity only runs Update after Start, so Update's
        // loop always has a dictionary.
        allHeroHeadsIDPair = new Dictionary<int, GameObject>();
        heroHeadSelectedFrame.SetActive(false);
		// The start X is picked by UIHelper.GetAdjustValue from the two candidates and written
		// into the grid's start position, so grid layout and manually computed positions agree.
		heroHeadStartX = UIHelper.GetAdjustValue(-1020, -740);
        heroHeadsParentT.gameObject.GetComponent<UIGrid>().startPosition = new Vector3(heroHeadStartX, heroHeadStartY, 0);
		InitializeEvent();
		InitializeHeroHeads();
		sortButtonSelectFrame.SetActive(true);
		sortButtonSelectFrame.transform.localPosition = allHeroButton.transform.localPosition;
		// 是否在升级中
		if(TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "RankUp")
		{
			// During the RankUp tutorial the focus jumps to the hero that HeroManager reports as
			// ready to rank up.
			FocusID = HeroManager.SharedInstance.TryGetRankUpHeroID();
		}


		if (FocusID != 0)
		{
            // The frame goes to the focused head's slot, e.g. index 3 gives x = heroHeadStartX +
            // 600. The tutorial step advances only after the frame has been placed at end of
            // frame.
            Action AD = () =>
            {
                heroHeadSelectedFrame.SetActive(true);
                heroHeadSelectedFrame.transform.localPosition = new Vector3(heroHeadStartX + heroHeadXSpacing * GetIndexByHeroID(FocusID), heroHeadStartY, 0);
                if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "RankUp")
                {
                    TutorialManager.SharedInstance.ShowNextStep();
                }
            };
            StartCoroutine(WaitForFrameEnd(AD));

			princessUI.SetActive(false);
			heroInfoUI.SetActive(true);
			heroInfoUI.GetComponent<HeroInfoUI>().SetHeroInfo(FocusID);
            HideAllModels();
            ShowModel(HeroManager.SharedInstance.GetHeroInfoByID(FocusID));
		}
		else
		{
            Action AD = () =>
            {
                heroHeadSelectedFrame.SetActive(true);
                // With no focus the frame marks slot 0 at the start position.
                heroHeadSelectedFrame.transform.localPosition = new Vector3(heroHeadStartX, heroHeadStartY, 0);
            };
            StartCoroutine(WaitForFrameEnd(AD));
			// 设置勇女信息
			princessUI.GetComponent<PrincessUI>().SetHeroInfo(0);
            HideAllModels();
            ShowModel(HeroManager.SharedInstance.GetHeroInfoByID(0));
		}

        // Marks Start as done so that later OnEnable calls rebuild the page. The first OnEnable
        // runs before Start, while the dictionary is still null, and is skipped.
        isInitialized = true;

        //当拖动结束时
        heroHeadsParentT.GetComponent<UIScrollView>().onDragFinished += () =>
        {
			// 自动调整位置
			if (ActivedHeroHeadNumber <= UIHelper.GetAdjustValue(11, 8) && !TutorialManager.SharedInstance.IsInTutorialState)
            {
                // When few enough heads are visible (threshold from GetAdjustValue of 11 or 8),
                // the end of a drag springs the strip back to the origin at strength 10. Tutorials
                // skip this.
                StartCoroutine(ResetScrollView(false, 10));
            }
        };	

		// 是否出于引导状态（强化）
		if(TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Enhance")
		{
			// In the Enhance tutorial, hero 3's slot is found first. If it lies beyond index 8,
			// the strip is shifted left by (index - 5) slots of 200, e.g. index 10 gives x =
			// -1000, before the step advances.
			int indexID = GetIndexByHeroID(3);
			if( indexID > 8)
			{
				// 交换list的位置
                Action AD = () =>
                {
                    heroHeadsParentT.localPosition = new Vector3(-(indexID - 5) * 200, 0, 0);
                    TutorialManager.SharedInstance.ShowNextStep(5, null);
                };
                StartCoroutine(WaitForFrameEnd(AD));
			}
			else
			{
				TutorialManager.SharedInstance.ShowNextStep(5, null);
			}

		}
		
	}

	void Update()
	{
            // Every frame, a head's dot child is shown when that hero can unlock or rank up. The
            // princess (ID 0) never gets a dot.
            foreach (KeyValuePair<int, GameObject> pair in allHeroHeadsIDPair)
            {
                if (HeroManager.SharedInstance.GetHeroInfoByID(pair.Key).CanUnlockOrRankUp && pair.Key != 0)
                {
                    pair.Value.transform.FindChild("dot").gameObject.SetActive(true);
                }
                else
                {
                    pair.Value.transform.FindChild("dot").gameObject.SetActive(false);
                }
            }
	}
	void OnEnable()
    {
        // Each re-enable resets the filter to all heroes and rebuilds the heads, then reshows
        // FocusID's panel and model. With FocusID 0 the panels are left as they were.
        if (isInitialized)
        {
            // 每次刷新，显示所有的勇者头像
            sortButtonSelectFrame.SetActive(true);
            sortButtonSelectFrame.transform.localPosition = allHeroButton.transform.localPosition;
            ResetWithFocus();
            // 是否有待升级的勇者
            if (FocusID != 0)
            {
                princessUI.SetActive(false);
                heroInfoUI.SetActive(true);
                heroInfoUI.GetComponent<HeroInfoUI>().SetHeroInfo(FocusID);
                HideAllModels();
                ShowModel(HeroManager.SharedInstance.GetHeroInfoByID(FocusID));
            }
        }
        
    }

	/// <summary>
	/// Only RankUp and LevelUp are recognized; any other name does nothing.
	/// </summary>
	public void PlayEffect(string effectName)
	{
		switch(effectName)
		{
		case "RankUp":
			rankUpEffect.GetComponent<RankUpEffect>().Play();
			break;
		case "LevelUp":
			levelUpEffect.GetComponent<LevelUpEffect>().Play();
			break;
		}
	}

	/// <summary>
	/// Only stores the ID. The panels change the next time Start, OnEnable or RefreshCurrentUI
	/// reads FocusID.
	/// </summary>
	public void SetFocusID(int id)
	{
		FocusID = id;
	}

	public void RefreshCurrentUI()
	{
		// Refreshes whichever panel matches FocusID and shows its model again, without hiding
		// other models first.
		if(0 == FocusID)
		{
			princessUI.GetComponent<PrincessUI>().RefreshUI();
			ShowModel(HeroManager.SharedInstance.Princess);
		}
		else
		{
			heroInfoUI.GetComponent<HeroInfoUI>().RefreshUI();
			ShowModel(HeroManager.SharedInstance.GetHeroInfoByID(FocusID));
		}
	}

	public void HideLockIcon(int heroID)
	{
		// Unknown IDs are ignored. A known head switches to its unlocked sprite and drops its lock
		// icon.
		if(allHeroHeadsIDPair.ContainsKey(heroID))
		{
			allHeroHeadsIDPair[heroID].transform.FindChild("lock").gameObject.SetActive(false);
			allHeroHeadsIDPair[heroID].GetComponent<UISprite>().spriteName = HeroUIUtil.GetHeadSpriteName(heroID);
			allHeroHeadsIDPair[heroID].GetComponent<UIButton>().normalSprite = HeroUIUtil.GetHeadSpriteName(heroID);
		}
	}

	void InitializeEvent()
	{
		// All three sort buttons share SortButtonClick, which branches on the button's object
		// name.
		UIEventListener.Get(backButton).onClick += ClosePage;

		UIEventListener.Get(lockedButton).onClick += SortButtonClick;
		UIEventListener.Get(unlockedButton).onClick += SortButtonClick;
		UIEventListener.Get(allHeroButton).onClick += SortButtonClick;
	}


	void ClosePage(GameObject button)
	{
        GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
		// Deactivating means OnEnable runs again, and rebuilds the page, the next time it is
		// shown.
		gameObject.SetActive(false);
	}

	// 展开所有页面勇者头像框，并将其加入事件监听
	void InitializeHeroHeads()
	{
        // This clears only the dictionary, so old head objects must be destroyed separately, as
        // ResetWithFocus does through ClearAllHeroHeads.
        allHeroHeadsIDPair.Clear();
        List<HeroInfo> heroInfos = HeroManager.SharedInstance.GetHeroListSortedByGrade();
		for(int i = 0; i < heroInfos.Count; i++)
		{
			HeroInfo hero = heroInfos[i];
			// Slot i comes from the grade-sorted hero list.
			Transform heroHeadT = Instantiate(heroHeadPrefab) as Transform;
			// 如果已解锁则显示亮色头像
			if(hero.IsUnlocked)
			{
				heroHeadT.gameObject.GetComponent<UISprite>().spriteName = HeroUIUtil.GetHeadSpriteName(hero.HeroID);
				heroHeadT.gameObject.GetComponent<UIButton>().normalSprite = HeroUIUtil.GetHeadSpriteName(hero.HeroID);
				heroHeadT.FindChild("lock").gameObject.SetActive(false);
			}
			else
			{
				heroHeadT.gameObject.GetComponent<UISprite>().spriteName = HeroUIUtil.GetHeadUnlockSpriteName(hero.HeroID);
				heroHeadT.gameObject.GetComponent<UIButton>().normalSprite = HeroUIUtil.GetHeadUnlockSpriteName(hero.HeroID);
				heroHeadT.FindChild("lock").gameObject.SetActive(true);
			}

			heroHeadT.SetParent(heroHeadsParentT);
			heroHeadT.localScale = new Vector3(1, 1, 1);
			heroHeadT.localPosition = new Vector3(heroHeadStartX + heroHeadXSpacing * i, heroHeadStartY, 0);
			// HeroHeadClick parses this name back into the hero ID, so the prefix must stay
			// exactly eight characters.
			heroHeadT.name = "HeroHead" + hero.HeroID.ToString();
			// The frame sprite depends on grade. The Dictionary.Add that follows throws if
			// HeroManager lists the same ID twice.
			heroHeadT.FindChild("frame").gameObject.GetComponent<UISprite>().spriteName = HeroUIUtil.GetHeadFrameSpriteName(hero.HeroGrade);
			// 添加到头像字典中
			allHeroHeadsIDPair.Add(hero.HeroID, heroHeadT.gameObject);
			// 添加事件监听
			UIEventListener.Get(heroHeadT.gameObject).onClick += HeroHeadClick;

		}

		
		// The scroll view snaps back to its start only when no hero is focused and no tutorial is
		// running.
		if (0 == FocusID && !TutorialManager.SharedInstance.IsInTutorialState)
		{
			StartCoroutine(ResetScrollView(true, 0));
		}
	}


	// 单击英雄头像
	void HeroHeadClick(GameObject button)
	{
        GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
		// 显示选择框
		heroHeadSelectedFrame.gameObject.SetActive(true);
		heroHeadSelectedFrame.transform.localPosition = button.transform.localPosition;

		// 解析勇者ID
		int heroID = System.Int32.Parse(button.name.Substring(8, button.name.Length - 8));
		// The ID is the object name after its eight-character HeroHead prefix, e.g. HeroHead12
		// gives 12. ID 0 selects the princess panel.
		if (0 == heroID)
		{
			princessUI.SetActive(true);
			heroInfoUI.SetActive(false);
			// 设置勇女信息
			princessUI.GetComponent<PrincessUI>().SetHeroInfo(heroID);
		}
		else
		{
			princessUI.SetActive(false);
			heroInfoUI.SetActive(true);

			// 设置勇者信息
			heroInfoUI.GetComponent<HeroInfoUI>().SetHeroInfo(heroID);

			if (TutorialManager.SharedInstance.IsInTutorialState )
			{
				// 如果是点击的是炎枪兽
				if(TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Hero")
				{
					TutorialManager.SharedInstance.ShowNextStep();
					// In the Hero tutorial, once the step advances, the frame is moved onto hero
					// 4's head whichever head was clicked.
					heroHeadSelectedFrame.transform.localPosition = allHeroHeadsIDPair[4].transform.localPosition;
				}
				else if(TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Equipment")
				{
					TutorialManager.SharedInstance.ShowNextStep(5, null);
				}
			}
		}
		// 显示对应模型
		HideAllModels();
		ShowModel(HeroManager.SharedInstance.GetHeroInfoByID(heroID));

		// FocusID is updated last, after the panels and models have switched.
		FocusID = heroID;
	}

    IEnumerator WaitForFrameEnd(Action callBack)
    {
        // Waits until the current frame finishes rendering before running the callback.
        yield return new WaitForEndOfFrame();
        callBack();
    }


    //根据heroId返回英雄头像在列表里的序号
    int GetIndexByHeroID(int heroId)
    {
        // Counts the dictionary entries enumerated before the matching key. An ID that is not
        // present yields the total head count.
        int number = 0;
        foreach(KeyValuePair<int, GameObject> pair in allHeroHeadsIDPair)
        {
            if (pair.Key == heroId)
            {
                break;
            }
            number += 1;
        }
        return number;
    }

    //清除所有头像
    void ClearAllHeroHeads()
    {
        // Heads are hidden at once, but Destroy only removes them at frame end, so childCount
        // stays the same during the loop. The SelectFrame child is kept.
        for (int i = 0; i < heroHeadsParentT.childCount; i++ )
        {
            GameObject obj = heroHeadsParentT.GetChild(i).gameObject;
            if (obj.name != "SelectFrame")
            {
                obj.SetActive(false);
                Destroy(obj);
            }
        }
    }

	// 隐藏所有模型
	void HideAllModels()
	{
		// The HeroCamera child stays active and every other model is hidden.
		for(int i = 0; i < heroShowList.childCount; i++)
		{
			GameObject obj = heroShowList.GetChild(i).gameObject;
			if (obj.name != "HeroCamera")
			{
				obj.SetActive(false);
			}
		}
	}

	void ResetWithFocus()
	{
		// The frame is hidden while the heads are rebuilt, then placed on FocusID's slot at end of
		// frame.
		heroHeadSelectedFrame.SetActive(false);
		ClearAllHeroHeads();
		InitializeHeroHeads();
        Action AD = () =>
        {
            heroHeadSelectedFrame.SetActive(true);
            heroHeadSelectedFrame.transform.localPosition = new Vector3(heroHeadStartX + heroHeadXSpacing * GetIndexByHeroID(FocusID), heroHeadStartY, 0);
        };
        StartCoroutine(WaitForFrameEnd(AD));
	}


    private void ShowModel(HeroInfo hero)
    {
        // An unlocked artifact swaps in the Super_ variant, e.g. hero 3 shows Super_HeroShow_3 and
        // hides HeroShow_3. Both children must exist under the model parent.
        if (hero.Artifact != null && hero.Artifact.IsUnlocked)
		{
			string modelName = "HeroShow_" + hero.HeroID.ToString();
			string superModelName = "Super_" + modelName;
			heroShowList.FindChild(superModelName).gameObject.SetActive(true);
			heroShowList.FindChild(modelName).gameObject.SetActive(false);
		}
		else
		{
			string modelName = "HeroShow_" + hero.HeroID.ToString();
			heroShowList.FindChild(modelName).gameObject.SetActive(true);
		}
    }

    //重置滚动面板位置
    IEnumerator ResetScrollView(bool immediate, int strength)
    {
        yield return new WaitForEndOfFrame();
        // Immediate mode repositions the grid and resets the scroll view, then puts the strip at
        // the origin at the next frame end.
        if (immediate)
        {
            heroHeadsParentT.gameObject.GetComponent<UIGrid>().Reposition();
            heroHeadsParentT.gameObject.GetComponent<UIScrollView>().ResetPosition();

            StartCoroutine(WaitForFrameEnd(() =>
            {
                heroHeadsParentT.localPosition = Vector3.zero;
            }));
            yield break;
        }
        // Otherwise a SpringPanel, added once if absent, eases the strip to the origin at the
        // given strength.
        if(heroHeadsParentT.gameObject.GetComponent<SpringPanel>() == null)
        {
            heroHeadsParentT.gameObject.AddComponent<SpringPanel>();
        }
        heroHeadsParentT.gameObject.GetComponent<SpringPanel>().strength = strength;
        heroHeadsParentT.gameObject.GetComponent<SpringPanel>().target = Vector3.zero;
        heroHeadsParentT.gameObject.GetComponent<SpringPanel>().enabled = true;
        
    }

    private void SortButtonClick(GameObject button)
    {
        GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
		sortButtonSelectFrame.SetActive(true);
		sortButtonSelectFrame.transform.localPosition = button.transform.localPosition;
        // The head selection frame is hidden because the new filter may hide the focused head.
        heroHeadSelectedFrame.gameObject.SetActive(false);
        StartCoroutine(ResetScrollView(true, 0));
        // The names locked and unlocked show only heads in that state, and all shows every head.
        // Any other name leaves visibility unchanged.
        switch(button.name)
        {
            case "locked":
                foreach (KeyValuePair<int, GameObject> pair in allHeroHeadsIDPair)
                {
                    HeroInfo heroInfo = HeroManager.SharedInstance.GetHeroInfoByID(pair.Key);
                    if (!heroInfo.IsUnlocked)
                    {
                        pair.Value.SetActive(true);
                    }
                    else
                    {
                        pair.Value.SetActive(false);
                    }
                }
                break;
            case "unlocked":
                
                foreach(KeyValuePair<int, GameObject> pair in allHeroHeadsIDPair)
                {
                    HeroInfo heroInfo = HeroManager.SharedInstance.GetHeroInfoByID(pair.Key);
                    if (!heroInfo.IsUnlocked)
                    {
                        pair.Value.SetActive(false);
                    }
                    else
                    {
                        pair.Value.SetActive(true);
                    }
                }
                break;
            case "all":
                foreach (KeyValuePair<int, GameObject> pair in allHeroHeadsIDPair)
                {
                    pair.Value.SetActive(true);
                }
                break;
        }
    }


}
