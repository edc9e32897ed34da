// Stand-in for the Spine runtime's AnimationState and TrackEntry (Spine): records the animations set on each track.
// No timeline is played: an animation plays through in one frame. A non-looping entry raises Complete on the first
// tick of a later frame than the one it started in, then the entry queued after it (AddAnimation) starts; a looping
// entry never completes, and gives way to a queued entry on that same next tick. The owning skeleton component ticks it
// from its Update.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name { get; private set; }

        public Animation(string name) { Name = name; }

        public override string ToString() { return Name; }
    }

    public class TrackEntry
    {
        internal int m_StartFrame;
        internal bool m_Completed;

        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public TrackEntry Next { get; internal set; }

        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = NewEntry(trackIndex, animationName, loop, 0f);
            while (m_Tracks.Count <= trackIndex) m_Tracks.Add(null);
            Begin(entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null) return SetAnimation(trackIndex, animationName, loop);
            while (last.Next != null) last = last.Next;
            TrackEntry entry = NewEntry(trackIndex, animationName, loop, delay);
            last.Next = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null;
        }

        static TrackEntry NewEntry(int trackIndex, string animationName, bool loop, float delay)
        {
            return new TrackEntry { Animation = new Animation(animationName), TrackIndex = trackIndex, Loop = loop, Delay = delay };
        }

        void Begin(TrackEntry entry)
        {
            entry.m_StartFrame = Time.frameCount;
            m_Tracks[entry.TrackIndex] = entry;
        }

        internal void Update(float delta)
        {
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                TrackEntry entry = m_Tracks[i];
                if (entry == null || entry.m_Completed || entry.m_StartFrame >= Time.frameCount) continue;
                if (!entry.Loop)
                {
                    entry.m_Completed = true;
                    if (Complete != null) Complete(entry);
                }
                if (m_Tracks[i] == entry && entry.Next != null && (entry.m_Completed || entry.Loop)) Begin(entry.Next);
            }
        }
    }

    public class Skeleton
    {
    }

    public class AtlasPage
    {
    }
}
