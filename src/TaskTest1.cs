/*
 * Debug helper: clicking the assigned button logs the first daily task's ID and adds one step of
 * progress to current daily tasks with that ID.
 */
using UnityEngine;

public class TaskTest1 : MonoBehaviour {

    [SerializeField]
    GameObject button;

    [SerializeField]
    UIInput testinput;

	// Use this for initialization
	void Start () 
    {
        UIEventListener.Get(button).onClick = SetCurrentValue;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void SetCurrentValue(GameObject game )
    {
        Debuger.Log((TaskManager.SharedInstance.thisDailyTaskInfo[0].TaskID+"11"));
        TaskManager.SharedInstance.SetDailyTaskValue(TaskManager.SharedInstance.thisDailyTaskInfo[0].TaskID);

    }
}
