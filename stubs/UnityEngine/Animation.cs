// Stand-in for UnityEngine's Animation (the Unity engine is not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    // Legacy animation player. Nothing is drawn: it keeps which clip plays, for how long, and what is queued.
    // The clips are missing art, so a clip of any name exists and lasts AnimationClip.PlaceholderLength
    // seconds of game time (divided by its speed); a played clip then stops and the next queued one starts.
    public class Animation : Behaviour
    {
        // Play() with no name plays the default clip, which has this name here.
        private const string DefaultClipName = "default";

        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        private readonly List<string> queued = new List<string>();
        private AnimationState current;

        public AnimationState this[string name]
        {
            get { return GetState(name); }
        }

        public AnimationClip GetClip(string name)
        {
            AnimationClip clip;
            if (!clips.TryGetValue(name, out clip))
            {
                clip = new AnimationClip();
                clip.name = name;
                clips.Add(name, clip);
            }
            return clip;
        }

        public bool IsPlaying(string name)
        {
            Refresh();
            return current != null && current.Name == name;
        }

        public bool Play()
        {
            return Play(DefaultClipName);
        }

        // Stops the other clips and the queue; a clip that is already playing goes on without rewinding.
        public bool Play(string animation)
        {
            Refresh();
            queued.Clear();
            AnimationState state = GetState(animation);
            if (current == state)
            {
                return true;
            }
            if (current != null)
            {
                current.Finish();
            }
            current = state;
            state.Start(Time.time, true);
            return true;
        }

        // There is no blending here: fading in a clip is playing it.
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        // Plays the clip once everything playing or queued before it has finished.
        public AnimationState PlayQueued(string animation)
        {
            return PlayQueued(animation, QueueMode.CompleteOthers);
        }

        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            Refresh();
            AnimationState state = GetState(animation);
            if (current == null)
            {
                current = state;
                state.Start(Time.time, true);
            }
            else
            {
                queued.Add(animation);
            }
            return state;
        }

        public void Stop()
        {
            queued.Clear();
            if (current != null)
            {
                current.Finish();
                current = null;
            }
        }

        private AnimationState GetState(string name)
        {
            AnimationState state;
            if (!states.TryGetValue(name, out state))
            {
                state = new AnimationState(name, GetClip(name).length);
                states.Add(name, state);
            }
            return state;
        }

        // Ends the clips whose time is up and starts the queued ones at the moment the previous one ended.
        private void Refresh()
        {
            float now = Time.time;
            while (current != null && current.EndTime <= now)
            {
                float end = current.EndTime;
                current.Finish();
                current = null;
                if (queued.Count > 0)
                {
                    AnimationState next = GetState(queued[0]);
                    queued.RemoveAt(0);
                    current = next;
                    next.Start(end, true);
                }
            }
        }
    }
}
