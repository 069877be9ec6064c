/*
 * Makes each hero card draggable within the fight list. Holding a card for 0.3 seconds while the
 * scroll view is neither dragging nor coasting selects it. While selected, the card follows the
 * pointer and draws raised above its neighbours. Whenever it strays more than half a slot from its
 * home x, heroposition.SwapModel trades it with the neighbour on that side. Near either screen
 * edge the card is reparented to the scroll panel and the list panel is scrolled under it. Release
 * clears all state, restores depths and scale and snaps the card to its slot.
 */
using UnityEngine;
public class moveto1 : MonoBehaviour 
{

    /// <summary>
    /// Set when a selected card reaches the left or right edge zone; cleared when the pointer moves
    /// back in, or on release.
    /// </summary>
    bool isLeftEdge;
    bool isRightEdge;
    public GameObject InnerUI;
    /// <summary>
    /// Row height for every slot; nothing here assigns it, so cards sit at y 0.
    /// </summary>
    private int y;
  
    private GameObject HeroListPanel;
   
    private Vector3 mouseposition;
    private Vector3 LastMousePosition = new Vector3();
    private Vector3 vect = new Vector3();
    private Vector3 vect2 = new Vector3();
    private Vector3 CurrentMousePosition = new Vector3();
    /// <summary>
    /// Only its z is used, as the depth for pointer screen-to-world conversions.
    /// </summary>
    private Vector3 mposition1 = new Vector3();
    /// <summary>
    /// Pointer-follow target in list-panel local space, including the grab offset.
    /// </summary>
    private Vector3 mposition = new Vector3();
    /// <summary>
    /// Card position minus pointer position at press time, so the card doesn't jump to centre
    /// itself on the pointer.
    /// </summary>
    private Vector3 offset = new Vector3();
    private Vector3 vect4;
    private Vector3 vect5;
    int heronum;
    GameObject herolist;
    private Renderer render;
    /// <summary>
    /// Seconds held while the list isn't scrolling; reaching 0.3 selects the card.
    /// </summary>
    private float pressTime;
    public bool isedge;
    /// <summary>
    /// True while the card is parked on the scroll panel at an edge; it stops the card from
    /// following the pointer.
    /// </summary>
    public bool istag;
    public bool isChosen; //是否被选中
    bool isdown;
    GameObject Game; //用于提取和控制herolist
    float DeltaX;      //用于判断滑动位置是否交换
    /// <summary>
    /// Home x of this card's slot, 2*distance1 - positionID*distance1; with distance1 100, slot 0
    /// is at 200 and slot 3 at -100, so higher IDs sit further left.
    /// </summary>
    float LastX;      //用于记录上一次滑动位置
    int distance1;
    public int positionID; //自身的ID
    public Camera NGUICamera;

    Transform lightning;
    Transform star;
    GameObject rightButton;
    Vector3 rightbutonposition;

    Vector3 test;

    bool isdragged = false;
    bool isMomentum = false;

    Vector3 vect3;
    //防止NGUI 误触别的控件
    bool isroll
    {
        // True while the scroll view is being dragged or coasting, so a press at that moment
        // counts as scrolling rather than as picking up the card.
        get
        {
            return isdragged || isMomentum;
        }
    }

    void Start()
    {
        isLeftEdge = false;
        isRightEdge = false;
        istag = false;
        Game = GameObject.Find("Game");
        distance1 = Game.GetComponent<heroposition>().distance;
        heronum = Game.GetComponent<heroposition>().herolist.Count;
        herolist = GameObject.Find("heropanel");
        // These four scroll-view events maintain isdragged and isMomentum.
        herolist.GetComponent<UIScrollView>().onDragStarted += GetStartDrag;
        herolist.GetComponent<UIScrollView>().onDragFinished += GetEndDrag;
        herolist.GetComponent<UIScrollView>().onMomentumMove += GetStartMove;
        herolist.GetComponent<UIScrollView>().onStoppedMoving += GetStartEnd;
        HeroListPanel = GameObject.Find("herolist");
        // 找到现在的NGUICamera;
        foreach (Camera temp in Camera.allCameras)
        {
            if (temp.name == "UICamera")
            {
                NGUICamera = temp;
            }
        }
        mposition1 = NGUICamera.WorldToScreenPoint(this.transform.position);
        isdown = false;
        isChosen = false;
        LastX = 2f * distance1 - positionID * distance1 * 1f;
        InitialPosition();
        isedge = false;
        lightning = this.transform.Find("lighting");
        star = this.transform.Find("Star");
        lightning.gameObject.SetActive(false);
        rightButton = GameObject.Find("rightButton");
        // The screen x of the right button marks where the right edge zone begins.
        rightbutonposition = NGUICamera.WorldToScreenPoint(rightButton.transform.position);
    }

    void Update()
    {
        // In the FightList tutorial step, hero 3's card, while not selected, resets the hand and
        // disables the list's scrolling on every frame.
        if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "FightList" && !isChosen && this.GetComponent<UIcontrol>().Heroid==3)
        {
            Game.GetComponent<heroposition>().ResetHands();
            herolist.GetComponent<UIScrollView>().enabled = false;
        }
            // Recomputed every frame, so after a swap it follows the new positionID.
            LastX = 2f * distance1 - positionID * distance1 * 1f;

            // 每帧重新计算鼠标位置;
        CurrentMousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, mposition1.z);

        if (isdown)
        {
            // Polled every frame while pressed, so coasting that has slowed to a momentum of 5 or
            // less stops blocking selection.
            GetStartEnd();
            if (!isroll && !isChosen)
            {
                pressTime += Time.deltaTime;
                // At 60 fps this takes about 18 frames of holding still.
                if (pressTime >= 0.3f)
                {
                    isChosen = true;
                    pressTime = 0f;
                    //Show bubble.
                    if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "FightList")
                    {
                        Game.GetComponent<heroposition>().MoveHand();
                    }
                }
            }
        }

        //每帧都会重新计算mouseposition
        if (isChosen)
        {

            heronum = Game.GetComponent<heroposition>().herolist.Count;
            // Pins the card to row y so dragging only moves it horizontally.
            if (this.transform.localPosition.y != y * 1f)
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, y * 1f, this.transform.localPosition.z);
            }
            mouseposition = Input.mousePosition;
            vect3 = NGUICamera.WorldToScreenPoint(transform.position);
            // 安卓下命名状态栏最左为0;
            if (vect3.x <= 30f && positionID != heronum - 1)
            {
                // The left zone is the 30 leftmost pixels; the last card can't enter it because it
                // has no neighbour further left.
                isedge = true;
                isLeftEdge = true;
            }


            // The right zone starts at the right button; slot 0 can't enter it.
            if (vect3.x >= rightbutonposition.x && positionID != 0)
            {
                isedge = true;
                isRightEdge = true;
            }
            // When the pointer leaves an edge zone, the card goes back to the list panel at the
            // last follow position and resumes following.
            if (mouseposition.x > 30f && isLeftEdge)
            {
                this.transform.parent = HeroListPanel.transform;
                isedge = false;
                isLeftEdge = false;
                this.transform.localPosition = mposition;
                istag = false;
            }
            if (mouseposition.x < rightbutonposition.x && isRightEdge)
            {
                this.transform.parent = HeroListPanel.transform;
                isedge = false;
                isRightEdge = false;
                this.transform.localPosition = mposition;
                istag = false;
            }
           
            // Scrolling stays off while a card is held, so the drag doesn't also move the list.
            herolist.GetComponent<UIScrollView>().enabled = false;

            // The pointer is converted to world space via NGUICamera, then into list-panel local
            // space, and the grab offset is added.
            vect = NGUICamera.ScreenToWorldPoint(CurrentMousePosition);

            vect2 = HeroListPanel.transform.InverseTransformPoint(vect);
            mposition = vect2 + offset + new Vector3(0f, 0f, -5000f);

            // Raised depths (card 4, glow 3, inner sprites and stars 5, labels 6) draw the held
            // card above resting ones, which use 1 to 3.
            this.gameObject.GetComponent<UISprite>().depth = 4;
            this.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
            lightning.gameObject.SetActive(true);
            lightning.gameObject.GetComponent<UISprite>().depth = 3;

            if (InnerUI!=null)
            {
                foreach (Transform child in InnerUI.transform.GetComponentsInChildren<Transform>())
                {

                    if (child.gameObject.GetComponent<UISprite>() != null)
                    {
                        child.gameObject.GetComponent<UISprite>().depth = 5;
                    }
                }
                foreach (Transform child in InnerUI.transform.GetComponentsInChildren<Transform>())
                {
                    if (child.gameObject.GetComponent<UILabel>() != null)
                    {
                        child.gameObject.GetComponent<UILabel>().depth = 6;
                    }
                }
            }

            if (star != null)
            {


                    foreach (Transform child in star.transform.GetComponentsInChildren<Transform>())
                    {

                        if (child.gameObject.GetComponent<UISprite>() != null)
                        {
                            child.gameObject.GetComponent<UISprite>().depth = 5;
                        }
                    }

            }
        }

        //canMove = true且不在边缘
        if (isChosen && !isedge)
        {
            if (!istag)
            {
                this.transform.localPosition = mposition;
            }
            // Distance from the home slot. With distance1 100, a card in slot 2 (home x 0) dragged
            // to x 51 gives DeltaX 51 > 50, so it swaps rightwards with slot 1.
            DeltaX = this.transform.localPosition.x - LastX;

            if (this.transform.localPosition.y != y * 1f)
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x,y*1f, this.transform.localPosition.z);
            }

            if (DeltaX > distance1 / 2f)
            {
                // Reposition inside SwapModel animates the other cards; Position skips this one
                // while isChosen, so it stays under the pointer.
                Game.GetComponent<heroposition>().SwapModel(this.gameObject, true);
                LastX = 2f * distance1 - positionID * distance1 * 1f;
            }
            else if (DeltaX < -distance1 / 2f)
            {
                Game.GetComponent<heroposition>().SwapModel(this.gameObject, false);
                LastX = 2f * distance1 - positionID * distance1 * 1f;
            }
        }


        //canMove = true && 在边缘,吸附边缘,随着自己头像移动
        if (isChosen && isedge)
        {
            // In edge mode the card moves onto the scroll panel, so it holds its screen position
            // while HeroListPanel is translated beneath it.
            istag = true;
            this.transform.parent = herolist.transform;

            // The card's screen position is mapped back into list-panel space so that slot
            // distances can be measured while the list scrolls.
            vect5 = NGUICamera.ScreenToWorldPoint(vect3);
            vect4 = HeroListPanel.transform.InverseTransformPoint(vect5);
            DeltaX = vect4.x-LastX;

            // The left edge keeps scrolling right until the card's list x drops below
            // -(heronum-3.5)*distance1; with 6 cards and distance1 100 that limit is -250.
            if (vect4.x >= -(heronum - 3.5f) * distance1 && isLeftEdge)
            {
                HeroListPanel.transform.Translate(Vector3.right * 1.1f * Time.deltaTime);
            }
            // The right edge scrolls left while the card's list x is at most 2.5*distance1, half a
            // slot beyond slot 0 at 2*distance1.
            if (vect4.x <= 2.5f*distance1*1f && isRightEdge)
            {
                HeroListPanel.transform.Translate(Vector3.left * 1.1f * Time.deltaTime);
            }

            // Far past the list on the left, the card returns to the list panel and edge mode
            // ends.
            if (vect4.x <= -10f * distance1 && isLeftEdge)
            {
                this.transform.parent = HeroListPanel.transform;
                isedge = false;
            }

            // Same half-slot swap rule as in normal dragging, measured while the list scrolls.
            if (DeltaX < -distance1/2f)
            {
                Game.GetComponent<heroposition>().SwapModel(this.gameObject, false);
                LastX = 2f * distance1 - positionID * distance1 * 1f;
            }
            if (DeltaX > distance1/2f)
            {
                Game.GetComponent<heroposition>().SwapModel(this.gameObject, true);
                LastX = 2f * distance1 - positionID * distance1 * 1f;
            }
        }


    }

    //英雄拖动函数
    void OnPress(bool IsPressed)
    {
        //按下时
        if (IsPressed)
        {
            LastMousePosition = NGUICamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, mposition1.z));

            test = HeroListPanel.transform.InverseTransformPoint(LastMousePosition);

            offset = this.transform.localPosition - test;
            // Only a flag here; selection happens in Update once the hold time is reached.
            isdown = true;
        }


        if (!IsPressed)
        {
            if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "FightList")
            {
                // The tutorial step completes only when hero 3 is dropped into slot 1; any other
                // drop puts the hand back.
                if (this.GetComponent<UIcontrol>().Heroid == 3 && positionID == 1)
                {
                    Game.GetComponent<heroposition>().DisHand();
                    TutorialManager.SharedInstance.HideGuiderUI();
                    TutorialManager.SharedInstance.ShowNextStep();
                }
                else
                {
                    Game.GetComponent<heroposition>().ResetHands();
                }
                
            }
            // Release restores the list parent and clears every drag, edge and scroll flag.
            this.transform.parent = HeroListPanel.transform; //传回原位置
            isdown = false;
            istag = false;
            isLeftEdge = false;
            isRightEdge = false;
            isChosen = false;
            isedge = false;
            isMomentum = false;
            isdragged = false;
            istag = false;

            // During the FightList tutorial step the scroll view stays disabled.
            if (!TutorialManager.SharedInstance.IsInTutorialState || TutorialManager.SharedInstance.CurrentTutorial[1].Tag != "FightList")
            {
                herolist.GetComponent<UIScrollView>().enabled = true;
            }

            pressTime = 0f;


            lightning.gameObject.SetActive(false);
            // Snaps straight to the home slot, the same x that InitialPosition uses.
            this.transform.localPosition = new Vector3(-distance1 * 1f * positionID, y * 1f, 0f) + new Vector3(2f * distance1, 0f, 0f);

            this.gameObject.GetComponent<UISprite>().depth = 1;
            this.transform.localScale = new Vector3(1f, 1f, 1f);

            if (InnerUI != null)
            {
                foreach (Transform child in InnerUI.transform.GetComponentsInChildren<Transform>())
                {

                    if (child.gameObject.GetComponent<UISprite>() != null)
                    {
                        child.gameObject.GetComponent<UISprite>().depth = 2;
                        child.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                }
                foreach (Transform child in InnerUI.transform.GetComponentsInChildren<Transform>())
                {
                    if (child.gameObject.GetComponent<UILabel>() != null)
                    {
                        child.gameObject.GetComponent<UILabel>().depth = 3;
                        child.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                }
            }
            if (star != null)
            {
                
                    foreach (Transform child in star.transform.GetComponentsInChildren<Transform>())
                    {

                        if (child.gameObject.GetComponent<UISprite>() != null)
                        {
                            child.gameObject.GetComponent<UISprite>().depth = 2;
                        }
                    }

            }
        }
    }

    public void Position()
    {
        if (!isChosen)
        {
            // The tween restarts from the card's current position and runs to its slot; a held
            // card is skipped so it stays under the pointer.
            GetComponent<UIPlayTween>().resetOnPlay = true;
            this.gameObject.GetComponent<TweenPosition>().from = transform.localPosition;
            this.gameObject.GetComponent<TweenPosition>().to = new Vector3(2f * distance1 - positionID * distance1 * 1f, y * 1f, 0f);
            this.gameObject.GetComponent<UIPlayTween>().Play(true);
        }

    }

    // 初始化
    public void InitialPosition()
    {
        transform.localPosition = new Vector3(2f*distance1 - positionID * distance1 * 1f, y * 1f, 0f);
    }

    // 防止误触
    public void GetStartMove()
    {
        Debug.Log(herolist.GetComponent<UIScrollView>().momentumAmount.ToString());
        // Only horizontal momentum above 40 counts as coasting that blocks selection.
        if (herolist.GetComponent<UIScrollView>().currentMomentum.x > 40)
        {
            isMomentum = true;
        }
    }
    // 防止误触
    public void GetStartDrag()
    {
        isdragged = true;
    }

    public void GetStartEnd()
    {
        // Coasting ends once momentumAmount is 5 or less.
        if (herolist.GetComponent<UIScrollView>().momentumAmount <= 5)
        {
            isMomentum = false;
        }
    }

    public void GetEndDrag()
    {
        isdragged = false;
    }

}
