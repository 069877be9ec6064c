// Stand-in for UnityEngine's AudioListener (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    // There is no sound device: the listener only keeps its settings.
    public class AudioListener : Behaviour
    {
        // Pauses all sound (kept as a setting only).
        public static bool pause { get; set; }
    }
}
