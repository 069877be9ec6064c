/*
 * Drives the main menu: Start wires every menu button's click to one OpenPage handler, Update
 * polls the game managers each frame to show or hide notification dots and the first-buy button,
 * and OnEnable asks the inbox manager to check for messages. OpenPage picks the page to activate
 * from the clicked object's name. Two public methods change which buttons are visible:
 * SetButtonVisibleBasedOnTutorial uses stage progress or finished tutorial tags, and
 * SetSingleButtonVisible turns on one named button.
 */
using UnityEngine;

public class MainMenuUIManager : MonoBehaviour
{
    [SerializeField]
    private GameObject heroesButton;
    [SerializeField]
    private GameObject endlessMode;
    [SerializeField]
    private GameObject messageBoxButton;
    [SerializeField]
    private GameObject bagButton;
    [SerializeField]
    private GameObject normalModeButton;
    [SerializeField]
    private GameObject petButton;
    [SerializeField]
    private GameObject fightButton;
    [SerializeField]
    private GameObject storeButton;
    [SerializeField]
    private GameObject taskButton;
    [SerializeField]
    private GameObject settingButton;
    [SerializeField]
    private GameObject chestButton;
    [SerializeField]
    private GameObject rankButton;
    [SerializeField]
    private GameObject dailyLoginButton;
    [SerializeField]
    private GameObject activityButton;
    [SerializeField]
    private GameObject firstBuyButton;
    [SerializeField]
    private GameObject friendButton;

    [SerializeField]
    private GameObject heroesPage;
    [SerializeField]
    private GameObject messageBoxPage;
    [SerializeField]
    private GameObject bagPage;
    [SerializeField]
    private GameObject bigMapPage;
    [SerializeField]
    private GameObject petPage;
    [SerializeField]
    private GameObject fightPage;
    [SerializeField]
    private GameObject storePage;
    [SerializeField]
    private GameObject taskPage;
    [SerializeField]
    private GameObject settingPage;
    [SerializeField]
    private GameObject chestPage;
    [SerializeField]
    private GameObject endlessModeStartPage;
    [SerializeField]
    private GameObject rankPage;
    [SerializeField]
    private GameObject dailyLoginRewardPage;
    [SerializeField]
    private GameObject activityPage;
    [SerializeField]
    private GameObject firstBuyPage;
    [SerializeField]
    private GameObject friendPage;
    // Use this for initialization
    void Start()
    {
        // Every button shares OpenPage, which tells the buttons apart only by their GameObject
        // names, so each scene object's name must match a case in OpenPage's switch.
        UIEventListener.Get(heroesButton).onClick += OpenPage;
        UIEventListener.Get(messageBoxButton).onClick += OpenPage;
        UIEventListener.Get(bagButton).onClick += OpenPage;
        UIEventListener.Get(normalModeButton).onClick += OpenPage;
        UIEventListener.Get(petButton).onClick += OpenPage;
        UIEventListener.Get(fightButton).onClick += OpenPage;
        UIEventListener.Get(storeButton).onClick += OpenPage;
        UIEventListener.Get(taskButton).onClick += OpenPage;
        UIEventListener.Get(settingButton).onClick += OpenPage;
        UIEventListener.Get(chestButton).onClick += OpenPage;
        UIEventListener.Get(rankButton).onClick += OpenPage;
        UIEventListener.Get(endlessMode).onClick += OpenPage;

        UIEventListener.Get(dailyLoginButton).onClick += OpenPage;
        UIEventListener.Get(activityButton).onClick += OpenPage;
        UIEventListener.Get(firstBuyButton).onClick += OpenPage;
        UIEventListener.Get(friendButton).onClick += OpenPage;
    }

    void Update()
    {
        // Each block below polls a manager every frame and mirrors its state onto the button's
        // child named "dot", so every dotted button needs that child or FindChild returns null and
        // the call throws.
        if (TaskManager.SharedInstance.ShowCompletedMainTask() || TaskManager.SharedInstance.ShowCompletedDailyTask())
        {
            taskButton.transform.FindChild("dot").gameObject.SetActive(true);
        }
        else
        {
            taskButton.transform.FindChild("dot").gameObject.SetActive(false);
        }
        // The first-buy button is hidden outright, not just undotted, once the first-buy reward
        // has been taken.
        if (PurchaseManager.SharedInstance.IsFirstBuyGet)
        {
            firstBuyButton.SetActive(false);
        }
        else
        {
            firstBuyButton.SetActive(true);
        }
        if (ActivityManager.SharedInstance.IsActivityAvailable)
        {
            activityButton.transform.FindChild("dot").gameObject.SetActive(true);
        }
        else
        {
            activityButton.transform.FindChild("dot").gameObject.SetActive(false);
        }
        if (TreasureBoxManager.SharedInstance.GoldisFree || TreasureBoxManager.SharedInstance.SilverisFree)
        {
            chestButton.transform.FindChild("dot").gameObject.SetActive(true);
        }
        else
        {
            chestButton.transform.FindChild("dot").gameObject.SetActive(false);
        }
        // TryGetRankUpHeroID returns -1 when no hero can rank up; any other id lights the heroes
        // dot.
        if (HeroManager.SharedInstance.TryGetRankUpHeroID() != -1)
        {
            heroesButton.transform.FindChild("dot").gameObject.SetActive(true);
        }
        else
        {
            heroesButton.transform.FindChild("dot").gameObject.SetActive(false);
        }
        // The inbox dot shows if either the friend list or the system list holds at least one
        // message.
        if (InBoxManager.SharedInstance.FriendsMessages.Count > 0 || InBoxManager.SharedInstance.SystemMessages.Count > 0)
        {
            messageBoxButton.transform.FindChild("dot").gameObject.SetActive(true);
        }
        else
        {
            messageBoxButton.transform.FindChild("dot").gameObject.SetActive(false);
        }
        // The daily login dot stays on until the day's reward is marked as collected.
        if (!DailyRegesterManager.SharedInstance.isOneDayGet)
        {
            dailyLoginButton.transform.FindChild("dot").gameObject.SetActive(true);
        }
        else
        {
            dailyLoginButton.transform.FindChild("dot").gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Each time the menu is enabled, friend and system messages are checked with no callback;
        // Update then reads the two message lists' counts for the inbox dot.
        InBoxManager.SharedInstance.CheckFriendsMessage(null);
        InBoxManager.SharedInstance.CheckSystemMessage(null);
    }

    /// <summary>
    /// Plays the click sound, then activates the page matched to the clicked object's name. Names
    /// with no case, or a button whose scene name differs from the listed string, still play the
    /// sound but open nothing. Pages are only switched on here; nothing in this method switches
    /// other pages off.
    /// </summary>
    public void OpenPage(GameObject button)
    {
        GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
        switch (button.name)
        {
            case "HeroesButton":
                heroesPage.SetActive(true);
                break;
            case "InBoxButton":                
                messageBoxPage.SetActive(true);
                break;
            case "BagButton":
                bagPage.SetActive(true);
                break;
            case "NormalModeButton":
                bigMapPage.SetActive(true);
                break;
            case "PetButton":
                petPage.SetActive(true);
                break;
            case "GroupButton":
                fightPage.SetActive(true);
                break;
            case "StoreButton":
                storePage.SetActive(true);
                break;
            case "TaskButton":
                taskPage.SetActive(true);
                break;
            case "UserInfoButton":
                settingPage.SetActive(true);
                break;
            case "ChestButton":
                chestPage.SetActive(true);
                break;
            case "RankButton":
                rankPage.SetActive(true);
                break;
            case "EndlessModeButton":
                // The endless mode button is clickable even while locked, so the unlock rule is
                // checked again here. It is the same rule SetButtonVisibleBasedOnTutorial uses:
                // stage above 10, or the "EndlessMode" tutorial finished. At stage 10 exactly,
                // with no such tag, the short message is shown instead.
                if (StageManager.SharedInstance.CurrentStage > 10 || TutorialManager.SharedInstance.FinishedTutorialTags.Contains("EndlessMode"))
                {
                    OpenEndlessModeStartPage();
                }
                else
                {
                    // The message text says the mode opens after clearing stage 10.
                    MessageBox.SharedInstance.ShowShortMessage("闯过关卡10后开启");
                }
                break;
            case "Daily":
                dailyLoginRewardPage.SetActive(true);
                break;
            case "Activity":
                activityPage.SetActive(true);
                break;
            case "FirstCharge":
                firstBuyPage.SetActive(true);
                break;
            case "FriendButton":
                friendPage.SetActive(true);
                break;

        }
    }

    /// <summary>
    /// Only "Store" and "Task" are handled, and only by switching the button on; any other name
    /// does nothing and no button is hidden here.
    /// </summary>
    public void SetSingleButtonVisible(string name)
    {
        switch (name)
        {
            case "Store":
                storeButton.SetActive(true);
                break;
            case "Task":
                taskButton.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Each unlock uses the same pattern: either a strict stage threshold or a finished tutorial
    /// tag. For example, at CurrentStage 11 with no finished tags, chest, pet, endless mode and
    /// rank unlock, but the store stays hidden until stage 25.
    /// </summary>
    public void SetButtonVisibleBasedOnTutorial()
    {
        // Chest and pet buttons share one rule and appear together from stage 2 or after the
        // "Chest" tutorial.
        if (StageManager.SharedInstance.CurrentStage > 1 || TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Chest"))
        {
            chestButton.SetActive(true);
            petButton.SetActive(true);
        }
        else
        {
            chestButton.SetActive(false);
            petButton.SetActive(false);
        }
        // Endless mode is never hidden; when locked it gets the alternate sprite on both UISprite
        // and UIButton, and its "moshi" child is hidden. Setting normalSprite as well stops the
        // button from restoring the other sprite on hover or release.
        if (StageManager.SharedInstance.CurrentStage > 10 || TutorialManager.SharedInstance.FinishedTutorialTags.Contains("EndlessMode"))
        {
            endlessMode.GetComponent<UISprite>().spriteName = "UI_k_1_2";
            endlessMode.GetComponent<UIButton>().normalSprite = "UI_k_1_2";
            endlessMode.transform.FindChild("moshi").gameObject.SetActive(true);
        }
        else
        {
            endlessMode.GetComponent<UISprite>().spriteName = "UI_k_1_2_2";
            endlessMode.GetComponent<UIButton>().normalSprite = "UI_k_1_2_2";
            endlessMode.transform.FindChild("moshi").gameObject.SetActive(false);
        }
        if (StageManager.SharedInstance.CurrentStage > 10 || TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Rank"))
        {
            rankButton.SetActive(true);
        }
        else
        {
            rankButton.SetActive(false);
        }
        // The store needs stage 25 or higher, or the "Store" tutorial tag.
        if (StageManager.SharedInstance.CurrentStage > 24 || TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Store"))
        {
            storeButton.SetActive(true);
        }
        else
        {
            storeButton.SetActive(false);
        }
    }

    private void OpenEndlessModeStartPage()
    {
        endlessModeStartPage.SetActive(true);
    }

}
