// Stand-in for UnityEngine's Behaviour (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        // Headless state of the messages (not Unity API).
        internal bool awoken;        // Awake has run
        internal bool enableSent;    // OnEnable has run and OnDisable not yet
        internal bool started;       // Start has run

        // Turning it on or off runs OnEnable / OnDisable when its GameObject is active.
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                HeadlessEngine.EnabledChanged(this);
            }
        }
    }
}
