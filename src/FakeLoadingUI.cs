/*
 * Drives a simulated loading bar through LoadSceneManager. Once progress reaches 1 and all main
 * scene assets are loaded, it removes the loading UI and starts the main menu: music, sound
 * setting, hero pose, then the tutorial or activities. Start picks the starting value, and Update
 * advances it in speed stages.
 */
using UnityEngine;

public class FakeLoadingUI : MonoBehaviour
{
    /// <summary>
    /// Progress fraction sent to LoadSceneManager; the finishing step waits until it reaches 1.
    /// </summary>
    float loadingProcess;

    // Use this for initialization
    void Start()
    {
        // On first entry progress jumps straight to 0.95, so only the last slow stage remains.
        // Otherwise it resumes from endProgress.
        if (!GameManager.SharedInstance.IsGameStart)
        {
            loadingProcess = 0.95f;
            LoadSceneManager.SharedInstance.SetLoadProgress(loadingProcess);
        }
        else
        {
            loadingProcess = LoadSceneManager.SharedInstance.endProgress;
            LoadSceneManager.SharedInstance.SetLoadProgress(loadingProcess);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (loadingProcess >= 1 && MainSceneAssetLoader.SharedInstance.AllAssetLoadComplete)
        {
            // Deactivating this object stops Update, so the finishing block runs once.
            gameObject.SetActive(false);

            MainSceneAssetLoader.SharedInstance.RemoveAssetData();
            LoadSceneManager.SharedInstance.DestroyLoadingUI();
            ServerManager.SharedInstance.GetServerTimeWhenEnterGame();
            // Later loads of this UI take the endProgress branch, and BoardUIManager starts its
            // friend refresh.
            GameManager.SharedInstance.IsGameStart = true;

            //循环播放主音乐

            GameSoundManager.SharedInstance.GetSound("MainMenuBgm").Play();

            AudioListener.pause = SettingManager.SharedInstance.Sound;
            MainMenuHeroShow.SharedInstance.ResetHeroStand();

            // Without a finished "Name" tag the first-entry movie plays, and tutorial detection is
            // not resumed here.
            if (!TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Name"))
            {
                TutorialManager.SharedInstance.StartFirstEnterMovie();
            }
            else
            {
                //开始后续步骤监测
                TutorialManager.SharedInstance.ContinueTutorialDetection();
                

                // The activity UI opens only outside the tutorial; during the tutorial the
                // activity is only flagged through ActivityManager.
                if (!TutorialManager.SharedInstance.IsInTutorialState)
                {
                    ActivityUIManager.SharedInstance.ShowActivity();
                }
                else
                {
                    ActivityManager.SharedInstance.SetActivityShow();
                }
            }
        }
        else if (loadingProcess >= 0.95f && MainSceneAssetLoader.SharedInstance.AllAssetLoadComplete)
        {
            // At 0.2 per second, going from 0.95 to 1 takes about 0.25 s (0.05 / 0.2).
            loadingProcess += 0.2f * Time.deltaTime;
            LoadSceneManager.SharedInstance.SetLoadProgress(loadingProcess);
        }
        else if (loadingProcess >= 0.55 && GameManager.SharedInstance.IsGameStart)
        {
            // At 0.5 per second, going from 0.55 to 0.95 takes about 0.8 s.
            loadingProcess += 0.5f * Time.deltaTime;
            LoadSceneManager.SharedInstance.SetLoadProgress(loadingProcess);
        }
    }
}
