// Stand-in for UnityEngine's AnimationClip (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    // The game's clips are art that is not here: every clip is a placeholder that lasts one second.
    public class AnimationClip : Object
    {
        internal const float PlaceholderLength = 1f;

        public float length { get { return PlaceholderLength; } }
    }
}
