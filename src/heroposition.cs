/*
 * Manages the fight-list screen. It builds one hero card per entry in the current fight list and
 * keeps herolist ordered so that each card's index equals its moveto1.positionID. It saves that
 * order back to HeroManager when the screen closes or strengthening opens. Dragged moveto1 cards
 * call SwapModel, then Reposition animates the cards to their slots. During the FightList tutorial
 * step it locks the buttons and cards and places a hand sprite on the card whose Heroid is 3.
 */
using UnityEngine;
using System.Collections.Generic;

public class heroposition : MonoBehaviour 
{

    /// <summary>
    /// Spacing between card slots; moveto1 reads it to place cards and to decide when a drag swaps
    /// neighbours.
    /// </summary>
    public int distance;
    /// <summary>
    /// A card's index in this list must match its positionID; SwapModel keeps both in step.
    /// </summary>
    public List<GameObject> herolist = new List<GameObject>();
    public GameObject heroprefab;
	public GameObject[] modelprefab;

    /// <summary>
    /// Parent for spawned cards, looked up by name on each enable.
    /// </summary>
    GameObject axiba1;

    [SerializeField]
    private GameObject Hands;

    [SerializeField]
    private UILabel Totalcapa;

    [SerializeField]
    GameObject Orderhero;

    [SerializeField]
    GameObject strengthenhero;

    [SerializeField]
    GameObject HeroinfoUI;

    [SerializeField]
    GameObject closeButton;

    [SerializeField]
    GameObject HeroScrollview;

    [SerializeField]
    GameObject fightUI;

    [SerializeField]
    GameObject RightObj;

    public Transform Models;
    double sum;

    // Use this for initialization
    void Start()
    {
        // Saves the order, then hides the fight UI.
        UIEventListener.Get(closeButton).onClick += (game) =>
        {
            getposition();
            fightUI.SetActive(false);
        };

        // Assignment replaces any earlier click handler, unlike the += used for the close button.
        UIEventListener.Get(strengthenhero).onClick = strengthenHero;
        Models=GameObject.Find("HeroModelsInFightUI").transform;

        Hands.gameObject.layer = 16;
    }

    public void DisHand()
    {
        Hands.gameObject.SetActive(false);
    }
   
    /// <summary>
    /// Starts the hand at hero 3's card and tweens it to (400, 0, 0) with its scale pulse off;
    /// ResetHands undoes this.
    /// </summary>
    public void MoveHand()
    {
        Vector3 from = new Vector3();
        from = GetHandPosition();
        Hands.GetComponent<TweenScale>().enabled = false;
        TweenPosition position = Hands.GetComponent<TweenPosition>();
        position.from = from;
        position.to = new Vector3(400f, 0f, 0f);
        Hands.GetComponent<TweenPosition>().enabled = true;
       
    }

    public void ResetHands()
    {
        Hands.GetComponent<TweenPosition>().enabled = false;
        Hands.transform.localPosition = GetHandPosition();
        Hands.GetComponent<TweenScale>().enabled = true;
    }

    void Update()
    {
        // The three buttons stay clickable except during the FightList tutorial step, and this is
        // re-checked every frame.
        if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag =="FightList")
        {

            Orderhero.GetComponent<Collider>().enabled = false;
            strengthenhero.GetComponent<Collider>().enabled = false;
            closeButton.GetComponent<Collider>().enabled = false;
        }
        else
        {
            Orderhero.GetComponent<Collider>().enabled = true;
            strengthenhero.GetComponent<Collider>().enabled = true;
            closeButton.GetComponent<Collider>().enabled = true;
        }
    }

    // 可下滑范围移动
    public void SwapModel(GameObject chosen, bool isRight)
    {
        // Swaps with one neighbour only: a leftward drag trades with positionID+1 and a rightward
        // drag with positionID-1. Nothing ever moves into slot 0, and the last card can't go
        // further left.
        int temp = chosen.gameObject.GetComponent<moveto1>().positionID;
        if (!isRight&&temp != herolist.Count - 1)
        {
            GameObject temp2 = herolist[temp + 1];
            SwapModel(chosen, temp2);
            Reposition();
        }
        if (isRight && temp > 1)
        {
            GameObject temp2 = herolist[temp - 1];
            SwapModel(chosen,temp2 );
            Reposition();
        }
    }

    //两物体相遇时移动
    public void SwapModel(GameObject chosen, GameObject dragOver)
    {
        // Exchanges both list slots and positionIDs so index and positionID stay equal; nothing
        // moves on screen here.
        int temp1=chosen.GetComponent<moveto1>().positionID;
        int temp2=dragOver.GetComponent<moveto1>().positionID;
        herolist[temp1] = dragOver;
        herolist[temp2] = chosen;
        chosen.GetComponent<moveto1>().positionID = temp2;
        dragOver.GetComponent<moveto1>().positionID = temp1;
    }

    public void Reposition()
    {
        // Each card tweens to the slot its positionID gives, then its UIcontrol gets
        // ChangePosition.
        for (int i = 0; i < herolist.Count;i++ )
        {
            herolist[i].gameObject.GetComponent<moveto1>().Position();
            herolist[i].gameObject.GetComponent<UIcontrol>().ChangePosition();
        }
    }

    public void Initialposition()
    {
        // Unlike Reposition, cards jump straight to their slots and are refreshed, and the hand
        // appears if the FightList tutorial step is active.
        for (int i = 0; i < herolist.Count;i++ )
        {
            herolist[i].gameObject.GetComponent<moveto1>().InitialPosition();
            herolist[i].gameObject.GetComponent<UIcontrol>().ChangePosition();
            herolist[i].gameObject.GetComponent<UIcontrol>().Refresh();
        }
        if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "FightList")
        {
            gameObject.GetComponent<heroposition>().ShowHand();
        }
    }

    public void ShowHand()
    {
        Hands.transform.localPosition = GetHandPosition();
        Hands.gameObject.SetActive(true);

    }

    //英雄动态添加
    void producehero()
    {
        // One card per fight-list hero, named h0, h1 and so on, with a positionID equal to its
        // index.
        List<HeroInfo> heroList = HeroManager.SharedInstance.CurrentFightList;
        for (int i = 0; i < heroList.Count; i++)
        {
            GameObject heroins = Instantiate(heroprefab) as GameObject;
            heroins.GetComponent<moveto1>().positionID = i;
            heroins.transform.parent = axiba1.transform;
            heroins.name = "h" + i.ToString();
            heroins.transform.localScale = new Vector3(1, 1, 1);
            heroins.GetComponent<UIcontrol>().setinfo(heroList[i]);
            herolist.Add(heroins);

            // The first hero is set as the princess and gets no collider, so it can't be pressed
            // or dragged.
            if (i == 0)
            {
                heroins.GetComponent<BoxCollider>().enabled = false;
                heroins.GetComponent<UIcontrol>().SetPrincess();
            }

        }

    }

    // 获取位置信息，将英雄列表保存，退出De时并存储
    public void getposition()
    {
        // Collects each card's Heroid in list order, passes them to SetFightList and saves the
        // game data. This only happens when there are at least as many cards as
        // GetSortedHeroList(false) returns; with fewer cards it only logs.
        int herolength = herolist.Count;
        int[] hero = new int[herolength];

        for (int i = 0; i < hero.Length; i++)
        {
            hero[i] = herolist[i].GetComponent<UIcontrol>().Heroid;
        }

        if (herolist.Count < HeroManager.SharedInstance.GetSortedHeroList(false).Count)
        {
            Debuger.Log("there's a bug");

        }
        else if (herolength >= HeroManager.SharedInstance.GetSortedHeroList(false).Count)
        {
            HeroManager.SharedInstance.SetFightList(hero);
            ServerDataManager.SharedInstance.SaveGameData();
        }
        
    }

    void OnEnable()
    {

        axiba1 = GameObject.Find("herolist");

        //第一次进入De界面生产出英雄列表，从服务器中获得“上一次生产战斗力最高的队伍”
        if (this.herolist.Count == 0)
        {
            // First opening: build the cards, then snap them into place.
            producehero();
            this.Initialposition();
        }

        // 这是从服务器那边获取的数值，必须保证HeroManager.SharedInstance.CurrentFightList.Count不小于MaxHeroNum
        if (this.herolist.Count != 0 && this.herolist.Count == HeroManager.SharedInstance.CurrentFightList.Count)
        {
            // Same number of cards as fight-list heroes: just snap them back into their slots.
            this.Initialposition();
        }

        //服务器端改变生产出新英雄，满足条件herolist.Count < HeroManager.SharedInstance.CurrentFightList.Count
        else if (this.herolist.Count != 0 && this.herolist.Count < HeroManager.SharedInstance.CurrentFightList.Count)
        {
            // The fight list has grown since the cards were built, so cards are added only for the
            // new entries, starting at the current count.
            for (int i = herolist.Count; i < HeroManager.SharedInstance.CurrentFightList.Count; i++)
            {
                GameObject heroins = Instantiate(heroprefab) as GameObject;
                heroins.GetComponent<moveto1>().positionID = i;
                heroins.transform.parent = axiba1.transform;
                heroins.name = "h" + i.ToString();
                heroins.transform.localScale = new Vector3(1, 1, 1);
                heroins.GetComponent<UIcontrol>().setinfo(HeroManager.SharedInstance.CurrentFightList[i]);
                herolist.Add(heroins);
                this.Initialposition();
            }
        }


        // The int cast truncates the team power, so 1234.9 shows as 1234.
        sum = HeroManager.SharedInstance.GetCurrentTeamPower();
        Totalcapa.GetComponent<UILabel>().text = ((int)sum).ToString();

        // In the FightList tutorial step every card except Heroid 3 loses its collider; otherwise
        // every card except Heroid 0 gets its collider back.
        if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "FightList")
        {
            foreach (GameObject temphero in herolist)
            {

                if (temphero.GetComponent<UIcontrol>().Heroid != 3)
                {
                    temphero.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }
        else
        {
            foreach (GameObject temphero in herolist)
            {

                if (temphero.GetComponent<UIcontrol>().Heroid != 0)
                {
                    temphero.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }

    }


    void OnDisable()
    {
        //退出De界面并存储当前队伍
        getposition();
        // Saves the order on leaving the screen, then resets the hero stand through
        // MainMenuHeroShow.
        MainMenuHeroShow.SharedInstance.ResetHeroStand();
    }
    void strengthenHero(GameObject game)
    {
        HeroinfoUI.gameObject.SetActive(true);
        getposition();
        fightUI.gameObject.SetActive(false);

    }

    /// <summary>
    /// Returns the local position of the last card whose Heroid is 3, or (0, 0, 0) if no card has
    /// it.
    /// </summary>
    Vector3 GetHandPosition()
    {
        Vector3 hand = new Vector3();
        foreach (GameObject temp in herolist)
        {
            if (temp.GetComponent<UIcontrol>().Heroid == 3)
            {
                hand = temp.transform.localPosition;
            }
        }
        return hand;
    }
    void MoveToTheTarget()
    {
    }
}
