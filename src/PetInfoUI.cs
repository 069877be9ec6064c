/*
 * Detail panel for one pet. AssignPetInfo stores the pet and redraws everything through RefreshUI,
 * and RefreshUI also tells PetUIManager to redraw that pet's head icon. Update keeps the search
 * progress bar and countdown live and switches between the normal view and the "found" view. Three
 * buttons act on ThisPet: select for battle, level up or buy, and open the found item, which hands
 * the pet to PetFoundSthUI. While the pet tutorial runs, OnEnable forces the found view and Update
 * leaves it alone.
 */
using UnityEngine;

public class PetInfoUI : MonoBehaviour
{
    [SerializeField]
    private UILabel petName;
    [SerializeField]
    private UISprite grade;
    [SerializeField]
    private GameObject selectIcon;
    [SerializeField]
    private GameObject unlockRequirement;
    [SerializeField]
    private UILabel unlockRequirementLabel;
    [SerializeField]
    private GameObject selectFightButton;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private UILabel scoreBonus;
    [SerializeField]
    private UILabel skillDes;
    [SerializeField]
    private UISprite levelUpCostIcon;
    [SerializeField]
    private UILabel levelUpCostValue;
    [SerializeField]
    private GameObject levelUpButton;
    [SerializeField]
    private UILabel availableItemDes;
    [SerializeField]
    private UILabel searchTime;
    [SerializeField]
    private GameObject searchUI;
    [SerializeField]
    private UISprite searchProcess;
    [SerializeField]
    private UILabel leftSearchTime;
    [SerializeField]
    private GameObject foundUI;
    [SerializeField]
    private GameObject normalUI;
    [SerializeField]
    private GameObject foundItemButton;
    [SerializeField]
    private GameObject foundItemUI;
    public PetInfo ThisPet{get; private set;}
    // Use this for initialization
    void Start()
    {
        InitializeEvent();
    }

    // Update is called once per frame
    void Update()
    {
        // Update dereferences ThisPet, so AssignPetInfo must have run before the first frame.
        if (ThisPet.IsPetUnlocked)
        {
            // The bar fills with the elapsed share of the gather time, computed as 1 minus
            // remaining over total.
            searchProcess.fillAmount = 1f - (float)(ThisPet.LeftGatherTimeInSeconds / ThisPet.PetGatherTimeSeconds);
            leftSearchTime.text = UIHelper.TimeFormatHMS(ThisPet.LeftGatherTimeInSeconds);
            // During the pet tutorial the method returns before the view toggle, so the found view
            // that OnEnable set stays on screen.
            if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Pet")
            {
                return;
            }
            if (ThisPet.IsAlreadyGathered)
            {
                normalUI.SetActive(false);
                foundUI.SetActive(true);
            }
            else
            {
                normalUI.SetActive(true);
                foundUI.SetActive(false);
            }
        }
        else
        {
            // A locked pet always shows the normal view, whatever its gather state.
            normalUI.SetActive(true);
            foundUI.SetActive(false);
        }
    }

    void OnEnable()
    {
        if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Pet")
        {
            normalUI.SetActive(false);
            foundUI.SetActive(true);
        }
    }

    public void AssignPetInfo(PetInfo pet)
    {
        ThisPet = pet;
        RefreshUI();
    }

    private void InitializeEvent()
    {
        // Handlers are assigned with =, so calling InitializeEvent again replaces them instead of
        // stacking them. After the pet is selected, RefreshUI swaps the select button for the
        // selected icon.
        UIEventListener.Get(selectFightButton).onClick = delegate(GameObject button) {
            ThisPet.SelectThisPet();
            RefreshUI();   
        };
        UIEventListener.Get(levelUpButton).onClick = LevelUpButtonClick;
        UIEventListener.Get(foundItemButton).onClick = FindItem;
    }

    private void FindItem(GameObject button)
    {
        GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
        // The reveal animation, the roll for the item and the reset of the gather state all happen
        // in PetFoundSthUI.
        foundItemUI.GetComponent<PetFoundSthUI>().PlayOpenAni(ThisPet);
    }

    private void LevelUpButtonClick(GameObject button)
    {
        GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
        // One button does both jobs: it levels up an unlocked pet and unlocks (buys) one that is
        // available but not yet unlocked. RefreshUI sets the button label ("升级" for level up, "购买"
        // for buy) to match.
        if (ThisPet.IsPetUnlocked)
        {
            ThisPet.LevelUp();
            RefreshUI();
        }
        else
        {
            ThisPet.UnlockPet();
            RefreshUI();
        }
    }

    /// <summary>
    /// Draws one of three states. An unavailable pet shows only its unlock requirement. An
    /// available but locked pet shows the buy label and purchase cost, with search hidden. An
    /// unlocked pet shows the level-up cost, the search UI and either the select button or the
    /// selected icon. The fields below the branches are set in every state.
    /// </summary>
    private void RefreshUI()
    {
        PetUIManager.SharedInstance.RefreshPetHeadUI(ThisPet);
        petName.text = ThisPet.PetName;
        grade.spriteName = HeroUIUtil.GetGradeSpriteName(ThisPet.PetGrade);
        if (ThisPet.IsPetAvailable)
        {
            unlockRequirement.SetActive(false);
            levelUpButton.SetActive(true);
            levelUpCostValue.gameObject.SetActive(true);
            levelUpCostIcon.gameObject.SetActive(true);
            // Both select widgets start hidden; only the unlocked branch turns one of them back
            // on.
            selectIcon.SetActive(false);
            selectFightButton.SetActive(false);
            // The cost icon is one of two sprites, chosen by whether the pet upgrades with
            // diamonds.
            if (ThisPet.IsDiamondUpgradePet)
            {
                levelUpCostIcon.spriteName = "UI_b_7_1";
            }
            else
            {
                levelUpCostIcon.spriteName = "UI_b_7_2";
            }
            if (ThisPet.IsPetUnlocked)
            {
                levelUpButton.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "升级";
                levelUpCostValue.text = ThisPet.PetCurrentLevelUpCost.ToString();
                searchUI.SetActive(true);
                if (ThisPet.IsSelectedInGame)
                {
                    selectIcon.SetActive(true);
                    selectFightButton.SetActive(false);
                }
                else
                {
                    selectFightButton.SetActive(true);
                    selectIcon.SetActive(false);
                }
                // At max level, the level-up button and its cost are hidden after the branches
                // above have shown them.
                if (ThisPet.IsReachMaxLevel)
                {
                    levelUpButton.SetActive(false);
                    levelUpCostValue.gameObject.SetActive(false);
                    levelUpCostIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                selectFightButton.SetActive(false);
                levelUpButton.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "购买";
                levelUpCostValue.text = ThisPet.PetPurchaseCost.ToString();
                searchUI.SetActive(false);
            }
        }
        else
        {
            selectIcon.SetActive(false);
            levelUpButton.SetActive(false);
            selectFightButton.SetActive(false);
            unlockRequirement.SetActive(true);
            unlockRequirementLabel.text = ThisPet.PetUnlockIntro;
            levelUpCostIcon.gameObject.SetActive(false);
            levelUpCostValue.gameObject.SetActive(false);
            searchUI.SetActive(false);
        }

        level.text = ThisPet.PetLevel.ToString();
        // The "0" format rounds to a whole number before "%" is added, so 12.6 shows as "13%".
        scoreBonus.text = ThisPet.PetCurrentExtraScore.ToString("0") + "%";
        skillDes.text = ThisPet.PetSkillIntro;
        availableItemDes.text = ThisPet.PetGatherInfoIntro;
        // The needed gather time is shown followed by "小时" (hours).
        searchTime.text = ThisPet.PetGatherTimeNeeded.ToString() + "小时";
        searchProcess.fillAmount = 1f - (float)(ThisPet.LeftGatherTimeInSeconds / ThisPet.PetGatherTimeSeconds);
        leftSearchTime.text = UIHelper.TimeFormatHMS(ThisPet.LeftGatherTimeInSeconds);
    }
}
