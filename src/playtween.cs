/*
 * While the left mouse button is held, each frame sets track 0 of silvereffect to the non-looping
 * open animation; the Complete handler added in Start activates reward whenever an animation on
 * that skeleton completes.
 */
using UnityEngine;
using Spine.Unity;

public class playtween : MonoBehaviour {
    [SerializeField]
    private GameObject silvereffect;
    [SerializeField]
    private GameObject silvereffectbg;
    [SerializeField]
    private GameObject reward;
	// Use this for initialization
	void Start () {
        silvereffect.GetComponent<SkeletonAnimation>().state.Complete += delegate(Spine.AnimationState state,int trackIndex,int x)
        {
            reward.gameObject.SetActive(true);
        };
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButton(0))
        {
            playskeleton();
        }
	}

    private void playskeleton()
    {
        silvereffect.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "open", false);
    }
}
