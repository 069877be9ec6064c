/*
 * When the main menu scene starts, raises MainSceneAssetLoader's trigger for loading all models.
 * Once the game has started, it also raises the main UI trigger and then enables this scene's
 * audio listener.
 */
using UnityEngine;

public class MainMenuLoader : MonoBehaviour
{
    private static MainMenuLoader instance;

    public static MainMenuLoader SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("MainMenuLoader").GetComponent<MainMenuLoader>();
            }

            return instance;
        }
    }

    [SerializeField]
    private AudioListener _audioLisener;

    // Use this for initialization
    void Start()
    {
        // Only in the Windows editor, while already in the main menu scene, is the main scene
        // bundle marked unloaded and loaded again first; the trigger settings after that step are
        // the same in both branches.
        if (MainSceneAssetLoader.SharedInstance.isInMainMenuScene && Application.platform == RuntimePlatform.WindowsEditor)
        {
            MainSceneAssetLoader.SharedInstance.assetBundleLoaded = false;
            MainSceneAssetLoader.SharedInstance.StartLoadMainSceneAssetBundle();
            MainSceneAssetLoader.SharedInstance.loadAllModelTrigger = true;

            if (GameManager.SharedInstance.IsGameStart)
            {
                MainSceneAssetLoader.SharedInstance.loadMainUITrigger = true;
                EnableAudioLisener();
            }
        }
        else
        {
            MainSceneAssetLoader.SharedInstance.loadAllModelTrigger = true;

            if (GameManager.SharedInstance.IsGameStart)
            {
                MainSceneAssetLoader.SharedInstance.loadMainUITrigger = true;
                EnableAudioLisener();
            }
        }
    }

    public void EnableAudioLisener()
    {
        _audioLisener.enabled = true;
    }
}
