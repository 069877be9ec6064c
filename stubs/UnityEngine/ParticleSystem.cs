// Stand-in for UnityEngine's ParticleSystem (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    // No particles are simulated: the system only keeps whether it was told to play.
    public class ParticleSystem : Component
    {
        private bool playing;

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
