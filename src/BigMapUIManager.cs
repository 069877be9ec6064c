/*
 * Controller for the world-map screen, reached through SharedInstance, which finds the "BigMapUI"
 * object on first use and caches its component. It sends a stage selection to the pre-battle page
 * and then broadcasts it through StageSelectEvent. It also handles the back button in two steps.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class BigMapUIManager : MonoBehaviour
{

    private static BigMapUIManager instance;

    [SerializeField]
    private GameObject backButton;
    [SerializeField]
    private GameObject stageList;
    [SerializeField]
    private GameObject selectEffect;
    [SerializeField]
    private GameObject beforeStartPage;

    public delegate void StageSelectEventHandler(StageInfoUI stage);

    public event StageSelectEventHandler StageSelectEvent;

    public static BigMapUIManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("BigMapUI").GetComponent<BigMapUIManager>();
            }
            return instance;
        }
    }

    private void Start()
    {
        UIEventListener.Get(backButton).onClick += BackButtonClick;
    }

    private void Update()
    {
    }


    private void BackButtonClick(GameObject button)
    {
        // Back first closes an open stage list; only when no list is shown does it hide the whole
        // map.
        if (stageList.activeSelf)
        {
            stageList.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void OpenBeforeStartPage(StageInfo stage)
    {
        beforeStartPage.SetActive(true);
        beforeStartPage.GetComponent<BeforeStartPage>().AssignStageInfo(stage);
    }

    public void ResetStageEffect()
    {
        selectEffect.SetActive(false);
    }

    public void OnStageSelect(StageInfoUI stage)
    {
        OpenBeforeStartPage(stage.ThisStageInfo);
        // The null check skips raising the event when no handler is attached.
        if (StageSelectEvent != null)
        {
            StageSelectEvent(stage);
        }
    }
}
