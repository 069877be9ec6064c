// Stand-in for the Spine runtime's AnimationState and TrackEntry (the Spine runtime is not rebuilt here).
using System.Collections.Generic;

namespace Spine
{
    public delegate void StartEndDelegate(AnimationState state, int trackIndex);

    public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

    /// <summary>
    /// Plays one animation per track. The animation data are missing art, so every animation
    /// lasts TrackEntry.Duration (1 s). Complete fires each time an animation reaches its end
    /// (every loop when looping); a non-looping one then ends: End fires and its track is
    /// cleared. End also fires for an animation replaced by SetAnimation.
    /// </summary>
    public class AnimationState
    {
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event StartEndDelegate End;
        public event CompleteDelegate Complete;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            TrackEntry old = tracks[trackIndex];
            tracks[trackIndex] = null;
            if (old != null && End != null)
            {
                End(this, trackIndex);
            }
            TrackEntry entry = new TrackEntry(animationName, loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        internal void ClearTracks()
        {
            tracks.Clear();
        }

        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null)
                {
                    continue;
                }
                int loopsBefore = (int)(entry.time / TrackEntry.Duration);
                entry.time += delta;
                int loopsAfter = (int)(entry.time / TrackEntry.Duration);
                if (loopsAfter == loopsBefore)
                {
                    continue;
                }
                if (!entry.loop)
                {
                    tracks[i] = null;
                }
                if (Complete != null)
                {
                    Complete(this, i, loopsAfter);
                }
                if (!entry.loop && End != null)
                {
                    End(this, i);
                }
            }
        }
    }

    public class TrackEntry
    {
        internal const float Duration = 1f;

        internal readonly string animationName;
        internal readonly bool loop;
        internal float time;

        internal TrackEntry(string animationName, bool loop)
        {
            this.animationName = animationName;
            this.loop = loop;
        }
    }
}
