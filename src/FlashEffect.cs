/*
 * Replays a named skeleton animation over and over while enabled. Each play waits a random delay
 * between MinDeltaTime and MaxDeltaTime before the next.
 */
using UnityEngine;

public class FlashEffect : MonoBehaviour
{
    public string AnimationName;

    public float MinDeltaTime;
    public float MaxDeltaTime;
    // Use this for initialization  
    void Start()
    {

    }
    // Update is called once per frame  
    void Update()
    {

    }

    void OnEnable()
    {

        // Enabling starts the chain at once, with no initial delay.
        PlayOnce();
    }

    void OnDisable()
    {
        // Drops the pending PlayOnce, so the loop stops on disable and starts fresh on the next
        // enable.
        CancelInvoke();
    }

    public void PlayOnce()
    {
        GetComponent<SkeletonAnimation>().Reset();
        GetComponent<SkeletonAnimation>().state.SetAnimation(0, AnimationName, false);

        // Schedules itself again by method name, with a new random delay each time.
        Invoke("PlayOnce", Random.Range(MinDeltaTime, MaxDeltaTime));
    }


}
