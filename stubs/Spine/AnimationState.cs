// Stand-in for the Spine runtime's animation state: tracks of entries that play animations over time.
// As in Spine, Update advances time and starts queued entries, Apply raises Complete (a non-looping
// entry at its end, a looping one at each loop) and the timeline events passed; Start is raised when
// an entry becomes current and End when it is replaced or cleared.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal float animationLast = -1f, nextAnimationLast = -1f, trackLast = -1f, nextTrackLast = -1f;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
            AnimationEnd = animation.Duration;
        }

        public int TrackIndex { get; }
        public Animation Animation { get; }
        public bool Loop { get; set; }

        /// <summary>Seconds (in the previous entry's track time) before this entry starts.</summary>
        public float Delay { get; set; }

        public float TrackTime { get; set; }
        public float TrackEnd { get; set; } = float.MaxValue;
        public float AnimationStart { get; set; }
        public float AnimationEnd { get; set; }
        public float TimeScale { get; set; } = 1f;

        /// <summary>The entry queued to play after this one, if any.</summary>
        public TrackEntry Next { get; internal set; }

        public float AnimationTime
        {
            get
            {
                float duration = AnimationEnd - AnimationStart;
                if (Loop)
                    return duration == 0 ? AnimationStart : AnimationStart + TrackTime % duration;
                return Math.Min(TrackTime + AnimationStart, AnimationEnd);
            }
        }

        public override string ToString() => Animation.Name;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly Queue<Action> queue = new Queue<Action>();
        bool draining;

        public AnimationState(SkeletonData data)
        {
            this.data = data ?? throw new ArgumentNullException(nameof(data));
        }

        public float TimeScale { get; set; } = 1f;

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            SetAnimation(trackIndex, Find(animationName), loop);

        /// <summary>Plays the animation now on the track, dropping what was queued there.</summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null)
                throw new ArgumentNullException(nameof(animation));
            var entry = new TrackEntry(trackIndex, animation, loop);
            SetCurrent(trackIndex, entry);
            Drain();
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) =>
            AddAnimation(trackIndex, Find(animationName), loop, delay);

        /// <summary>
        /// Queues the animation after the track's last entry. A delay of zero or less counts from that
        /// entry's end (a looping one's next loop end); with nothing playing it starts now.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null)
                throw new ArgumentNullException(nameof(animation));
            var last = GetCurrent(trackIndex);
            while (last?.Next != null)
                last = last.Next;
            var entry = new TrackEntry(trackIndex, animation, loop);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                Drain();
            }
            else
            {
                last.Next = entry;
                if (delay <= 0)
                {
                    float duration = last.AnimationEnd - last.AnimationStart;
                    if (duration != 0)
                        delay += last.Loop ? duration * (1 + (int)(last.TrackTime / duration)) : Math.Max(duration, last.TrackTime);
                    else
                        delay = last.TrackTime;
                }
            }
            entry.Delay = delay;
            return entry;
        }

        /// <summary>Stops every track; each entry playing gets End.</summary>
        public void ClearTracks()
        {
            foreach (var current in tracks)
                if (current != null)
                    queue.Enqueue(() => End?.Invoke(current));
            tracks.Clear();
            Drain();
        }

        /// <summary>Advances every track by delta seconds, starting queued entries whose time has come.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var current = tracks[i];
                if (current == null)
                    continue;
                current.animationLast = current.nextAnimationLast;
                current.trackLast = current.nextTrackLast;
                float currentDelta = delta * current.TimeScale;
                if (current.Delay > 0)
                {
                    current.Delay -= currentDelta;
                    if (current.Delay > 0)
                        continue;
                    currentDelta = -current.Delay;
                    current.Delay = 0;
                }
                var next = current.Next;
                if (next != null && current.trackLast - next.Delay >= 0)
                {
                    next.TrackTime = current.trackLast - next.Delay + delta * next.TimeScale;
                    next.Delay = 0;
                    SetCurrent(i, next);
                    continue;
                }
                if (next == null && current.trackLast >= current.TrackEnd)
                {
                    tracks[i] = null;
                    queue.Enqueue(() => End?.Invoke(current));
                    continue;
                }
                current.TrackTime += currentDelta;
            }
            Drain();
        }

        /// <summary>
        /// Poses the skeleton at the tracks' times: raises the events passed since the last apply and
        /// Complete where an entry reached its end or finished a loop.
        /// </summary>
        public void Apply(Skeleton skeleton)
        {
            foreach (var entry in tracks.ToArray())
            {
                if (entry == null || entry.Delay > 0)
                    continue;
                float start = entry.AnimationStart, end = entry.AnimationEnd, duration = end - start;
                float last = entry.animationLast, time = entry.AnimationTime;
                bool complete = entry.Loop
                    ? duration == 0 || entry.trackLast % duration > entry.TrackTime % duration
                    : time >= end && last < end;
                bool wrapped = entry.Loop && complete && duration != 0;
                foreach (var e in entry.Animation.events)
                    if (e.Time > last && e.Time <= (wrapped ? end : time))
                        queue.Enqueue(() => Event?.Invoke(entry, e));
                if (complete)
                    queue.Enqueue(() => Complete?.Invoke(entry));
                if (wrapped)
                    foreach (var e in entry.Animation.events)
                        if (e.Time >= start && e.Time <= time)
                            queue.Enqueue(() => Event?.Invoke(entry, e));
                entry.nextAnimationLast = time;
                entry.nextTrackLast = entry.TrackTime;
            }
            Drain();
        }

        Animation Find(string animationName) =>
            data.FindAnimation(animationName) ?? throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));

        void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index)
                tracks.Add(null);
            var from = tracks[index];
            tracks[index] = entry;
            queue.Enqueue(() => Start?.Invoke(entry));
            if (from != null)
            {
                from.Next = null;
                queue.Enqueue(() => End?.Invoke(from));
            }
        }

        /// <summary>Raises the queued callbacks in order; a callback that changes the state queues more.</summary>
        void Drain()
        {
            if (draining)
                return;
            draining = true;
            try
            {
                while (queue.Count > 0)
                    queue.Dequeue()();
            }
            finally
            {
                draining = false;
            }
        }
    }
}
