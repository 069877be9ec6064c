// Stand-in for UnityEngine's AnimationState (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    // The play state of one clip of an Animation. Its time runs with Time.time (scaled game time) times speed.
    public class AnimationState
    {
        private readonly string clipName;
        private readonly float clipLength;
        private float speedValue = 1f;
        private float timeAtStamp;
        private float stamp;

        internal AnimationState(string clipName, float clipLength)
        {
            this.clipName = clipName;
            this.clipLength = clipLength;
        }

        internal string Name { get { return clipName; } }

        internal bool Playing { get; private set; }

        public float length { get { return clipLength; } }

        public float speed
        {
            get { return speedValue; }
            set
            {
                Fold();
                speedValue = value;
            }
        }

        public float time
        {
            get { return Playing ? timeAtStamp + (Time.time - stamp) * speedValue : timeAtStamp; }
            set
            {
                timeAtStamp = value;
                stamp = Time.time;
            }
        }

        // The game time at which the clip reaches its end (or start, when played backwards);
        // float.MaxValue while it is stopped or frozen at speed 0.
        internal float EndTime
        {
            get
            {
                if (!Playing || speedValue == 0f)
                {
                    return float.MaxValue;
                }
                if (speedValue > 0f)
                {
                    return stamp + (clipLength - timeAtStamp) / speedValue;
                }
                return stamp + timeAtStamp / -speedValue;
            }
        }

        internal void Start(float startTime, bool rewind)
        {
            if (rewind)
            {
                timeAtStamp = speedValue < 0f ? clipLength : 0f;
            }
            else
            {
                Fold();
            }
            stamp = startTime;
            Playing = true;
        }

        internal void Finish()
        {
            Playing = false;
            timeAtStamp = 0f;
            stamp = Time.time;
        }

        private void Fold()
        {
            timeAtStamp = time;
            stamp = Time.time;
        }
    }
}
