// Stand-in for the Spine runtime's AnimationState (3.5): tracks of entries that play for their duration, fire their events, Complete and End.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationStateData
    {
        public SkeletonData SkeletonData { get; private set; }

        public AnimationStateData(SkeletonData skeletonData)
        {
            SkeletonData = skeletonData;
        }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop;
        public float Delay;
        public float TrackTime;
        internal TrackEntry Next;

        public float AnimationEnd
        {
            get { return Animation.Duration; }
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;

        readonly List<TrackEntry> mTracks = new List<TrackEntry>();

        public AnimationStateData Data { get; private set; }

        public AnimationState(AnimationStateData data)
        {
            Data = data;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < mTracks.Count ? mTracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = NewEntry(trackIndex, animationName, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = NewEntry(trackIndex, animationName, loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                entry.TrackTime = -Math.Max(delay, 0f);
                return entry;
            }
            while (last.Next != null)
            {
                last = last.Next;
            }
            last.Next = entry;
            entry.Delay = delay <= 0f ? delay + last.AnimationEnd : delay;
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < mTracks.Count; i++)
            {
                ClearTrack(i);
            }
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry entry = GetCurrent(trackIndex);
            if (entry != null)
            {
                mTracks[trackIndex] = null;
                if (End != null) End(entry);
            }
        }

        /// <summary>
        /// Timeline events and Complete fire during Update here, while Spine raises them while
        /// Apply poses the skeleton.
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < mTracks.Count; i++)
            {
                TrackEntry entry = mTracks[i];
                if (entry == null)
                {
                    continue;
                }
                float from = entry.TrackTime;
                entry.TrackTime += delta;
                FireTimeline(entry, from, entry.TrackTime);
                if (mTracks[i] != entry)
                {
                    continue;
                }
                if (entry.Next != null)
                {
                    if (entry.TrackTime >= entry.Next.Delay)
                    {
                        SetCurrent(i, entry.Next);
                    }
                }
                else if (!entry.Loop && entry.TrackTime >= entry.AnimationEnd)
                {
                    mTracks[i] = null;
                    if (End != null) End(entry);
                }
            }
        }

        // Fires the events met between the two track times and Complete at the end of each play-through
        void FireTimeline(TrackEntry entry, float from, float to)
        {
            float duration = Math.Max(entry.AnimationEnd, 0.0001f);
            int first = (int)Math.Floor(Math.Max(from, 0f) / duration);
            int last = entry.Loop ? (int)Math.Floor(to / duration) : 0;
            for (int k = first; k <= last && GetCurrent(entry.TrackIndex) == entry; k++)
            {
                float start = k * duration;
                foreach (KeyValuePair<float, EventData> e in entry.Animation.Events.ToArray())
                {
                    float t = start + e.Key;
                    if (t >= from && (t < to || (!entry.Loop && to >= duration && t <= duration)) && GetCurrent(entry.TrackIndex) == entry)
                    {
                        if (Event != null) Event(entry, new Spine.Event(e.Key, e.Value));
                    }
                }
                if (from < start + duration && to >= start + duration && GetCurrent(entry.TrackIndex) == entry)
                {
                    if (Complete != null) Complete(entry);
                }
            }
        }

        TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            // A name the skeleton data lacks gives an animation of the default duration here,
            // while Spine throws for an animation it cannot find.
            Animation animation = Data.SkeletonData.FindAnimation(animationName)
                ?? new Animation(animationName, SkeletonData.DEFAULT_DURATION);
            return new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
        }

        /// <summary>
        /// The old entry ends at once here with no mixing, while Spine blends it out over the mix
        /// duration and raises Interrupt before End.
        /// </summary>
        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (mTracks.Count <= trackIndex)
            {
                mTracks.Add(null);
            }
            TrackEntry old = mTracks[trackIndex];
            mTracks[trackIndex] = entry;
            entry.TrackTime = 0f;
            if (old != null && End != null) End(old);
            if (Start != null) Start(entry);
        }
    }
}
