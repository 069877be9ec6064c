/*
 * Button handlers that forward jump and formation commands to the Princess singleton. Each handler
 * does nothing until GameStateManager.gameStarted is true. When the tutorial is active and not in
 * test mode, a handler also restores a Time.timeScale of 0 to 1 after issuing the command, so the
 * game resumes once the prompted action is taken.
 */
using UnityEngine;

public class GameUIEventManager : MonoBehaviour
{

    [SerializeField]
    private GameObject jumpButton;
    [SerializeField]
    private GameObject standButton;

    [SerializeField]
    private GameObject pauseButton;
    [SerializeField]
    private GameObject resumeButton;
    [SerializeField]
    private GameObject backToMenuButton1;
    [SerializeField]
    private GameObject musicOnButton;
    [SerializeField]
    private GameObject musicOffButton;
    [SerializeField]
    private GameObject resetButton;
    [SerializeField]
    private GameObject backToMenuButton2;
    [SerializeField]
    private GameObject nextLevelButton;
    [SerializeField]
    private GameObject rebornButton;

    // Use this for initialization
    void Start ()
    {

    }

    public void CallJump ()
    {
        if (GameStateManager.gameStarted) {
            // This branch covers a tutorial outside any level, where levelID is -1. Both branches
            // jump, and both resume time from a pause.
            if (!GameStateManager.isTest && TutorialManager.SharedInstance.IsInTutorialState && LevelModeResourceManager.levelID == -1) {
                Princess.SharedInstance.CallJump ();
                if (Time.timeScale == 0f)
                    Time.timeScale = 1f;

            } else {
                Princess.SharedInstance.CallJump ();
                // Reaching this branch while in the tutorial means levelID is not -1, so time is
                // resumed here as well.
                if (!GameStateManager.isTest && TutorialManager.SharedInstance.IsInTutorialState && Time.timeScale == 0f)
                    Time.timeScale = 1f;

            }
        }
    }

    public void CallStandFormation ()
    {
        if (GameStateManager.gameStarted) {
            // Same tutorial check as CallJump; in this branch, resuming from a pause also hides
            // the guider UI.
            if (!GameStateManager.isTest && TutorialManager.SharedInstance.IsInTutorialState && LevelModeResourceManager.levelID == -1) {
                Princess.SharedInstance.CallStandFormation ();
                if (Time.timeScale == 0f) {
                    // Hide the guider
                    TutorialManager.SharedInstance.HideGuiderUI ();
                    Time.timeScale = 1f;
                }

            } else {
                Princess.SharedInstance.CallStandFormation ();
                if (!GameStateManager.isTest && TutorialManager.SharedInstance.IsInTutorialState && Time.timeScale == 0f)
                    Time.timeScale = 1f;
            }

        }

    }

    public void CallNormalFormation ()
    {
        if (GameStateManager.gameStarted) {
            // Here the tutorial branch only issues the command and leaves Time.timeScale
            // unchanged.
            if (!GameStateManager.isTest && TutorialManager.SharedInstance.IsInTutorialState && LevelModeResourceManager.levelID == -1) {
                Princess.SharedInstance.CallNormalFomation ();
            } else {
                Princess.SharedInstance.CallNormalFomation ();
                // The other branch resumes a paused game when in the tutorial, as in the other
                // handlers.
                if (!GameStateManager.isTest && TutorialManager.SharedInstance.IsInTutorialState && Time.timeScale == 0f)
                    Time.timeScale = 1f;
            }

        }
    }

}
