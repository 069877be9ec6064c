/*
 * Shows the endless-mode task banner, countdown, progress and result, reading all state from
 * EndlessModeTaskManager. Start chains the tweens: GetEndlessTask plays the TaskDescribe slide,
 * its finish slides TaskProcess in, and if no task is running at that moment the result banner
 * plays 8 seconds later. FinishEndlessTask picks the result sprite and sound and plays the
 * Complete scale tween; its finish shows the buff count after 1 second and slides the progress
 * panel back after 2 seconds.
 */
using UnityEngine;

public class EndlessTaskUIManager : MonoBehaviour
{
    #region Singleton
    private static EndlessTaskUIManager instance = null;
    /// <summary>
    /// Found by the GameObject name "EndlessTaskUIManager" on first access and cached, so an object
    /// with that name must be in the scene.
    /// </summary>
    public static EndlessTaskUIManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("EndlessTaskUIManager").GetComponent<EndlessTaskUIManager>();
            }

            return instance;
        }
    }
    #endregion
    [SerializeField]
    GameObject TaskDescribe;
    [SerializeField]
    UILabel TaskName;

    [SerializeField]
    GameObject TaskProcess;
    [SerializeField]
    UILabel SimpleTaskintro;
    [SerializeField]
    UILabel TimeCount;
    [SerializeField]
    UILabel TaskDetail;

    [SerializeField]
    GameObject Buff;
    [SerializeField]
    GameObject Buffnum;

    [SerializeField]
    GameObject Complete;
    [SerializeField]
    AudioSource Success;
    [SerializeField]
    AudioSource Failed;
    void Start()
    {
        EventDelegate tweenpositionend = new EventDelegate(delegate () 
        {
            TaskProcess.GetComponent<TweenPosition>().PlayForward();
            if (!EndlessModeTaskManager.SharedInstance.IsTaskOn)
            {
                // Invoke calls by method name, so PlayCompleteTween must keep that exact name.
                Invoke("PlayCompleteTween",8);
            }
        });
        TaskDescribe.GetComponent<TweenPosition>().onFinished.Add(tweenpositionend);

        EventDelegate tweenscaleend = new EventDelegate(delegate ()
        {
            Invoke("TaskPlayTween", 2);
            Invoke("GetBuff", 1);
        });
        Complete.GetComponent<TweenScale>().onFinished.Add(tweenscaleend);
    }

    // Update is called once per frame
    void Update()
    {

    }
    void PlayCompleteTween() {
        // Rewound so the banner scales in from the start each time.
        Complete.GetComponent<TweenScale>().ResetToBeginning();
        Complete.GetComponent<TweenScale>().Play();
    }
    void TaskPlayTween() {
        TaskProcess.GetComponent<TweenPosition>().PlayReverse();
    }
    public void GetEndlessTask()
    {
        // Hides the previous task's result before the new task is announced.
        Complete.gameObject.SetActive(false);
        TaskName.text = "新任务:" + EndlessModeTaskManager.SharedInstance.CurrentEndlessModeTask.TaskTitle;
        TaskDetail.text = EndlessModeTaskManager.SharedInstance.CurrentEndlessModeTask.TaskIntro;
        TaskDescribe.gameObject.SetActive(true);
        TaskDescribe.GetComponent<TweenPosition>().ResetToBeginning();
        TaskDescribe.GetComponent<TweenPosition>().Play();
    }
    public void FinishEndlessTask() {
        RefreshEndlessTask();
        // Overwrites the countdown RefreshEndlessTask may have just written.
        TimeCount.text = "00:00";
        if (!EndlessModeTaskManager.SharedInstance.CurrentEndlessModeTask.IsTaskFailed)
        {
            Complete.GetComponent<UISprite>().spriteName = "UI_battle_4_4_1";
        }
        else
        {
            Complete.GetComponent<UISprite>().spriteName = "UI_battle_4_4_2";
        }

        Complete.gameObject.SetActive(true);
        Complete.GetComponent<TweenScale>().Play();
        // Exactly one of the two sounds plays, chosen by IsTaskFailed.
        if (!EndlessModeTaskManager.SharedInstance.CurrentEndlessModeTask.IsTaskFailed)
        {
            Success.volume = 2f;
            Success.Play();
        }
        if (EndlessModeTaskManager.SharedInstance.CurrentEndlessModeTask.IsTaskFailed)
        {
            Failed.volume = 2f;
            Failed.Play();
        }
    }
    public void RefreshEndlessTask() {
        if (EndlessModeTaskManager.SharedInstance.IsTaskOn)
        {
            // Remaining seconds are padded to two digits after "00:", e.g. total 30 and used 7
            // give "00:23".
            TimeCount.text = "00:"+(EndlessModeTaskManager.SharedInstance.CurrentEndlessModeTask.TaskTotalTime - EndlessModeTaskManager.SharedInstance.CurrentEndlessModeTask.TaskUsedTime).ToString("00");
        }
        GetTaskSimpleIntro(EndlessModeTaskManager.SharedInstance.CurrentEndlessModeTask);
    }

    void GetBuff()
    {
        // The buff count shows only for a task that did not fail and left at least one buff.
        if (EndlessModeTaskManager.SharedInstance.CurrentBuffNum > 0 && !EndlessModeTaskManager.SharedInstance.CurrentEndlessModeTask.IsTaskFailed)
        {
            Buff.gameObject.SetActive(true);
            Buffnum.GetComponent<UILabel>().text = "x" + EndlessModeTaskManager.SharedInstance.CurrentBuffNum.ToString();
            Buffnum.GetComponent<TweenScale>().ResetToBeginning();
            Buffnum.GetComponent<TweenScale>().Play();
        }
    }

    void GetTaskSimpleIntro(EndlessModeTaskInfo thistaskinfo) { 

        // NoDrop and NoHurt show only the short intro; other types add progress, e.g. intro plus "
        // 3/10".
        if(thistaskinfo.TaskType==EndlessModeTaskType.NoDrop || thistaskinfo.TaskType==EndlessModeTaskType.NoHurt){
            SimpleTaskintro.text = thistaskinfo.TaskIntroSimple;
         }else{
            SimpleTaskintro.text = thistaskinfo.TaskIntroSimple + " " + thistaskinfo.TaskCurrentNum.ToString() + "/" + thistaskinfo.TaskGoalNum.ToString();
        }
    }
}
