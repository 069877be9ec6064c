/*
 * Sweep result list. RushOnce and Rush5Times first let StageInfo apply the sweep, clear old rows,
 * spring the list back to its top and count daily fight tasks, then start one delayed coroutine
 * per row. Each row appears half a second after the previous one and tweens into its slot 298
 * units below the last. Each row shows equipment and soul stones obtained from StageManager,
 * together with the stage's gold and exp. Rows start without colliders, and from the fourth row on
 * the list springs upward to keep new rows visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class RushResultPageUI : MonoBehaviour
{
    [SerializeField]
    private GameObject singleRushResultPrefab;
    [SerializeField]
    private Transform rushResultList;
    [SerializeField]
    private GameObject closeButton;
    /// <summary>
    /// Row spacing: row n sits at y = -298 * (n - 1), e.g. row 3 at -596.
    /// </summary>
    private float deltaY = -298;


    private void Start()
    {
        UIEventListener.Get(closeButton).onClick += (button) => { gameObject.SetActive(false); };
    }

    private void Update()
    {
    }

    public void RushOnce(StageInfo stage)
    {
        stage.OnRushOnce();
        // A single row needs no scrolling, so the scroll view is disabled here and enabled for
        // five rows.
        rushResultList.gameObject.GetComponent<UIScrollView>().enabled = false;
        NGUITools.DestroyChildren(rushResultList);
        StartCoroutine(ResetScrollView());
        StartCoroutine(CreateSingleResult(1, stage, 0.5f));
        TaskManager.SharedInstance.SetFightDailyTask();
    }

    public void Rush5Times(StageInfo stage)
    {
        stage.OnRush5Times();
        rushResultList.gameObject.GetComponent<UIScrollView>().enabled = true;
        NGUITools.DestroyChildren(rushResultList);
        StartCoroutine(ResetScrollView());
        for (var i = 1; i <= 5; i++)
        {
            // The delays are 0.5, 1.0, ... 2.5 seconds, so rows appear in order; the daily task is
            // counted five times right away, not as the rows appear.
            StartCoroutine(CreateSingleResult(i, stage, i*0.5f));
            TaskManager.SharedInstance.SetFightDailyTask();
        }
    }

    private IEnumerator CreateSingleResult(int positionID, StageInfo stage, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        var singleRushResult = Instantiate(singleRushResultPrefab) as GameObject;
        singleRushResult.transform.SetParent(rushResultList);
        singleRushResult.transform.localScale = new Vector3(1, 1, 1);
        singleRushResult.transform.localPosition = new Vector3(0f, deltaY*(positionID - 1), 0f);
        singleRushResult.GetComponent<BoxCollider>().enabled = false;
        // StageManager is asked for drops separately for each row.
        var equipResultList = StageManager.SharedInstance.GetPossibleEquip(stage);
        var stoneResultList = StageManager.SharedInstance.GetPossibleSoulStone(stage);
        singleRushResult.GetComponent<SingleRushResultUI>().AssignRushResult(equipResultList, stoneResultList, stage.GoldGet, stage.ExpGet, positionID);
        singleRushResult.GetComponent<SingleRushResultUI>().PerformTweenPosition(new Vector3(0f, deltaY * (positionID - 1), 0f));

        if (positionID >= 4)
        {
            if (rushResultList.gameObject.GetComponent<SpringPanel>() == null)
            {
                rushResultList.gameObject.AddComponent<SpringPanel>();
            }
            rushResultList.gameObject.GetComponent<SpringPanel>().strength = 8f;
            // Scrolls by one row for each row past the third: row 4 targets y 298 and row 5
            // targets y 596.
            rushResultList.gameObject.GetComponent<SpringPanel>().target = new Vector3(0f, -deltaY * (positionID - 3 ), 0f);
            rushResultList.gameObject.GetComponent<SpringPanel>().enabled = true;
        }
        if (positionID == 5)
        {
            // After the fifth row appears, colliders on all rows are turned on so they can be
            // touched.
            var colliders = rushResultList.GetComponentsInChildren<BoxCollider>();
            for (int j = 0; j < colliders.Length; j++)
            {
                colliders[j].enabled = true;
            }
        }
    }

    private IEnumerator ResetScrollView()
    {
        // Waits for the end of the frame, then springs with high strength to y 9, snapping the
        // cleared list back to its top.
        yield return new WaitForEndOfFrame();
        if (rushResultList.gameObject.GetComponent<SpringPanel>() == null)
        {
            rushResultList.gameObject.AddComponent<SpringPanel>();
        }
        rushResultList.gameObject.GetComponent<SpringPanel>().strength = 50f;
        rushResultList.gameObject.GetComponent<SpringPanel>().target = new Vector3(0f, 9f, 0f);
        rushResultList.gameObject.GetComponent<SpringPanel>().enabled = true;
    }
}
