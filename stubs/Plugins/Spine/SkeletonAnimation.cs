// Stand-in for the Spine runtime's SkeletonAnimation component (the Spine runtime is not rebuilt here).
using UnityEngine;

/// <summary>
/// Advances its AnimationState by Time.deltaTime each frame while active. Reset() clears the
/// tracks (the pose is rebuilt); the handlers on state stay subscribed.
/// </summary>
public class SkeletonAnimation : MonoBehaviour
{
    public Spine.AnimationState state = new Spine.AnimationState();

    public void Reset()
    {
        state.ClearTracks();
    }

    void Update()
    {
        state.Update(Time.deltaTime);
    }
}

namespace Spine.Unity
{
    /// <summary>
    /// Nothing of Spine.Unity is used (SkeletonAnimation is the older global one), but two
    /// scripts import the namespace, and a namespace exists for them only through a type in it.
    /// </summary>
    public static class SpineUnityNamespace
    {
    }
}
