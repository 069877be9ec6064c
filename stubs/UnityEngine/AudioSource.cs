// Stand-in for UnityEngine's AudioSource (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    // There is no sound device: a source only keeps whether it plays. The clips are missing art, so a
    // played sound lasts a placeholder second of real time (divided by the pitch), as audio is not slowed
    // by Time.timeScale.
    public class AudioSource : Behaviour
    {
        private const float PlaceholderClipLength = 1f;

        private float volumeValue = 1f;
        private float pitchValue = 1f;
        private bool playing;
        private float endTime;

        // 0..1; louder values are cut to 1.
        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return pitchValue; }
            set { pitchValue = value; }
        }

        public bool isPlaying
        {
            get
            {
                if (playing && Time.unscaledTime >= endTime)
                {
                    playing = false;
                }
                return playing && enabled && gameObject != null && gameObject.activeInHierarchy;
            }
        }

        // Plays from the start; a disabled or inactive source does not play.
        public void Play()
        {
            if (!enabled || gameObject == null || !gameObject.activeInHierarchy)
            {
                return;
            }
            float speed = Mathf.Abs(pitchValue);
            playing = true;
            endTime = speed > 0f ? Time.unscaledTime + PlaceholderClipLength / speed : float.MaxValue;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
