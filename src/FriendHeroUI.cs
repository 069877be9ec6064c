/*
 * One lendable hero entry in the friend hero list. AssignFriendHero fills the labels and sets the
 * stranger flag on the HeroInfo itself. Each entry listens to EndlessModeManager's select and
 * cancel events: a select event turns the frame on for the entry whose hero is that exact object
 * and off for the others, so a new pick clears older frames. A click asks the manager to cancel if
 * this entry is selected or to select it otherwise, and the frame changes only through those
 * events.
 */
using UnityEngine;

public class FriendHeroUI : MonoBehaviour {

    [SerializeField]
    private UILabel heroLevel;

    [SerializeField]
    private UILabel heroName;

    [SerializeField]
    private UILabel ownerName;

    [SerializeField]
    private UILabel lendPrice;

    [SerializeField]
    private GameObject doubleLabel;

    [SerializeField]
    private UILabel heroPower;

    [SerializeField]
    private UISprite heroIcon;

    [SerializeField]
    private UISprite heroIconFrame;

    [SerializeField]
    private GameObject selectFrame;

    [SerializeField]
    private GameObject strangerLabel;

    public HeroInfo ThisFriendHero { get; private set; }

    /// <summary>
    /// Ensures one subscription and lets OnDestroy unsubscribe only when Start actually subscribed.
    /// </summary>
    bool isEventExisted = false;

    bool isSelected = false;

	// Use this for initialization
	void Start () {
        if (!isEventExisted)
        {
            EndlessModeManager.SharedInstance.SelectFriendHeroEvent += SelectHeroEvent;
            EndlessModeManager.SharedInstance.CancelSelectFriendHeroEvent += CancelSelectHeroEvent;
            isEventExisted = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnDestroy()
    {
        if (isEventExisted)
        {
            EndlessModeManager.SharedInstance.SelectFriendHeroEvent -= SelectHeroEvent;
            EndlessModeManager.SharedInstance.CancelSelectFriendHeroEvent -= CancelSelectHeroEvent;
        }
    }

    public void AssignFriendHero(HeroInfo hero, bool isStranger)
    {
        ThisFriendHero = hero;

        // The flag is stored on the shared HeroInfo, where StartEndlessGame reads IsStrangerHero
        // to double the price.
        ThisFriendHero.SetStranger(isStranger);

        heroLevel.text = ThisFriendHero.HeroLevel.ToString();
        heroName.text = ThisFriendHero.HeroName;
        ownerName.text = ThisFriendHero.Owner.UserName;
        heroPower.text = ThisFriendHero.CurrentPower.ToString("0");
        // The base price is shown; for strangers doubleLabel marks it doubled, e.g. 100 shown
        // means 200 charged.
        lendPrice.text = EndlessModeManager.SharedInstance.CurrentLendHeroPrice.ToString("0");

        heroIcon.spriteName = HeroUIUtil.GetHeadSpriteName(ThisFriendHero.HeroID);
        heroIconFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(ThisFriendHero.HeroGrade);

        if (isStranger)
        {
            doubleLabel.SetActive(true);
            strangerLabel.SetActive(true);
        }
        else
        {
            doubleLabel.SetActive(false);
            strangerLabel.SetActive(false);
        }
    }

    void SelectHeroEvent(HeroInfo selectedHero)
    {
        // Matched by reference, not ID, so only the exact HeroInfo this entry was given counts as
        // selected.
        if (object.ReferenceEquals(selectedHero, ThisFriendHero))
        {
            isSelected = true;
            selectFrame.SetActive(true);
        }
        else
        {
            isSelected = false;
            selectFrame.SetActive(false);
        }
    }

    void CancelSelectHeroEvent(HeroInfo selectedHero)
    {
        if (object.ReferenceEquals(selectedHero, ThisFriendHero))
        {
            isSelected = false;
            selectFrame.SetActive(false);
        }
    }

    void OnClick()
    {
        // isSelected is not flipped here; it changes when the manager raises its select or cancel
        // event.
        if (isSelected)
        {
            EndlessModeManager.SharedInstance.OnFriendHeroCancelSelect(ThisFriendHero);
        }
        else
        {
            EndlessModeManager.SharedInstance.OnFriendHeroSelected(ThisFriendHero);
        }
    }
}
