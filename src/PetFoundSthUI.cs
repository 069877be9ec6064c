/*
 * Shows what a pet found while searching. PlayOpenAni plays the bag's "open" animation, and when
 * that animation ends, its End handler gets the pet's search result, resets the pet's gather
 * state, shows this panel and updates the pet daily task. The confirm button then gives the shown
 * item to the user, saves game data and hides the panel. FoundItem holds the item from the reveal
 * until the confirm click.
 */
using UnityEngine;

public class PetFoundSthUI : MonoBehaviour
{
    [SerializeField]
    private GameObject equipmentUI;
    [SerializeField]
    private GameObject soulStoneUI;
    [SerializeField]
    private UILabel content;
    [SerializeField]
    private GameObject confirmButton;
    [SerializeField]
    private SkeletonAnimation bagAnimation;
    [SerializeField]
    private UISprite equipIcon;
    [SerializeField]
    private UISprite equipGrade;
    [SerializeField]
    private UISprite stoneIcon;
    public object FoundItem{get; private set;}
    /// <summary>
    /// The current End handler is kept here so the next PlayOpenAni call can unsubscribe it before
    /// adding its own.
    /// </summary>
    private Spine.StartEndDelegate openEnd;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void InitializeEvent()
    {
        // Assigning with = instead of += means repeated reveals never stack extra grant handlers
        // on the confirm button.
        UIEventListener.Get(confirmButton).onClick = GetFoundItem;
    }

    /// <summary>
    /// Anything that is not an EquipmentInfo is cast to SoulStoneInfo, so FoundItem must be one of
    /// those two types. Equipment is added as a copy; a soul stone adds a count of 1 to its ID. The
    /// save comes before hiding, and the pet tutorial then moves on a step.
    /// </summary>
    void GetFoundItem(GameObject button)
    {
        if (FoundItem is EquipmentInfo)
        {
            EquipmentInfo foundEquip = FoundItem as EquipmentInfo;
            User.Me.AddNewEquipment(foundEquip.Copy());
        }
        else
        {
            SoulStoneInfo foundStone = FoundItem as SoulStoneInfo;
            User.Me.AddSoulStone(foundStone.SoulStoneID, 1);
        }
        ServerDataManager.SharedInstance.SaveGameData();
        gameObject.SetActive(false);
        if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Pet")
        {
            TutorialManager.SharedInstance.ShowNextStep();
        }
    }

    public void PlayOpenAni(PetInfo pet)
    {
        bagAnimation.Reset();
        bagAnimation.state.SetAnimation(0, "open", false);
        // The last opening's End handler goes, so only this pet's find is rolled and reset.
        bagAnimation.state.End -= openEnd;
        openEnd = delegate(Spine.AnimationState state, int trackIndex) {
            // The result is read from the pet while its gather state still holds, and the state is
            // reset only afterwards.
            AssignFoundItem(pet);
            pet.ResetGatherInfo();
            // The panel appears only once the opening animation has finished.
            gameObject.SetActive(true);
            if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Pet")
            {
                TutorialManager.SharedInstance.ShowNextStep(3, null);
            }
            TaskManager.SharedInstance.SetPetDailyTask();
        };
        bagAnimation.state.End += openEnd;
    }

    public void AssignFoundItem(PetInfo pet)
    {
        // Wiring happens on every assignment, so the confirm button is ready even if PlayOpenAni
        // was never the caller.
        InitializeEvent();
        FoundItem = pet.GetSearchedResultItem();
        if (FoundItem is EquipmentInfo)
        {
            EquipmentInfo foundEquip = FoundItem as EquipmentInfo;
            equipmentUI.SetActive(true);
            soulStoneUI.SetActive(false);
            equipGrade.spriteName = EquipmentUIUtil.GetEquipmentGradeIconName(foundEquip.EquipGrade);
            equipIcon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName(foundEquip);
            // The label is the equipment name followed by its grade and "级"; grade 3 gives
            // "Name(3级)".
            content.text = foundEquip.EquipentName + "(" + foundEquip.EquipGrade.ToString() + "级)";
        }
        else
        {
            SoulStoneInfo foundStone = FoundItem as SoulStoneInfo;
            equipmentUI.SetActive(false);
            soulStoneUI.SetActive(true);
            // The soul stone icon reuses the hero head sprite looked up by the stone's ID.
            stoneIcon.spriteName = HeroUIUtil.GetHeadSpriteName(foundStone.SoulStoneID);
            content.text = foundStone.SoulStoneName;
        }
    }
}
