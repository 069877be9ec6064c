/*
 * Raises the renderer's sorting order to 20 every frame while the pet tutorial step is running and
 * drops it back to 0 otherwise, and restarts the looping "idle" animation each time the object is
 * enabled.
 */
using UnityEngine;

public class BagAnimationUI : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Pet"){
            GetComponent<Renderer>().sortingOrder = 20;
        }else{
            GetComponent<Renderer>().sortingOrder = 0;
        }
    }

    void OnEnable()
    {
        GetComponent<SkeletonAnimation>().Reset();
        GetComponent<SkeletonAnimation>().state.SetAnimation(0, "idle", true);
    }
}
