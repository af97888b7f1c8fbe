// Stand-in for the Spine runtime's skeleton model: skeleton data (animations, events, slots, skins),
// the skeleton built from it, its slots, animations and fired events. Nothing is drawn: an animation
// is its name, its duration and its timed events. Data comes from a SkeletonDataAsset's description;
// where none is given every name is known, each animation lasting one nominal second with no events.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;

namespace Spine
{
    public class SkeletonData
    {
        readonly SkeletonDataAsset description;
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        readonly Dictionary<string, EventData> events = new Dictionary<string, EventData>();

        /// <summary>Built from a description, or open (every name known) when description is null.</summary>
        internal SkeletonData(SkeletonDataAsset description)
        {
            this.description = description;
        }

        /// <summary>The animation of that name: one object per name, null where the data has none.</summary>
        public Animation FindAnimation(string animationName)
        {
            if (animationName == null)
                throw new ArgumentNullException(nameof(animationName));
            if (animations.TryGetValue(animationName, out var found))
                return found;
            var described = description?.animations.FirstOrDefault(a => a.name == animationName);
            if (described == null && description != null && description.animations.Count > 0)
                return null;
            var animation = new Animation(animationName, described?.duration ?? 1f);
            if (described != null)
                foreach (var key in described.events.OrderBy(k => k.time))
                    animation.events.Add(new Event(key.time, FindEvent(key.name)) { Int = key.@int, Float = key.@float, String = key.@string });
            return animations[animationName] = animation;
        }

        /// <summary>The event of that name: one object per name, so fired events compare equal to it.</summary>
        public EventData FindEvent(string eventDataName)
        {
            if (eventDataName == null)
                throw new ArgumentNullException(nameof(eventDataName));
            if (!events.TryGetValue(eventDataName, out var found))
                events[eventDataName] = found = new EventData(eventDataName);
            return found;
        }

        internal bool HasSlot(string slotName) => description == null || description.slots.Count == 0 || description.slots.Contains(slotName);

        internal bool HasSkin(string skinName) => description == null || description.skins.Count == 0 || description.skins.Contains(skinName);

        internal IEnumerable<string> SlotNames => description?.slots ?? Enumerable.Empty<string>();
    }

    public class Animation
    {
        /// <summary>Read as a field by some callers, as Name by others.</summary>
        public readonly string name;
        internal readonly List<Event> events = new List<Event>();

        internal Animation(string name, float duration)
        {
            this.name = name;
            Duration = duration;
        }

        public string Name => name;

        public float Duration { get; set; }
    }

    public class EventData
    {
        /// <summary>Read as a field by some callers, as Name by others.</summary>
        public readonly string name;

        internal EventData(string name)
        {
            this.name = name;
        }

        public string Name => name;

        public override string ToString() => name;
    }

    /// <summary>An event key on an animation's timeline, raised when the animation passes its time.</summary>
    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }

        public EventData Data { get; }
        public float Time { get; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }

        public override string ToString() => Data.Name;
    }

    public class Slot
    {
        internal Slot(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;

        /// <summary>The name of the attachment shown, null for none.</summary>
        public string AttachmentName { get; internal set; }

        public override string ToString() => Name;
    }

    public class Skeleton
    {
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        public Skeleton(SkeletonData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            foreach (var slotName in data.SlotNames)
                FindSlot(slotName);
        }

        public SkeletonData Data { get; }

        public bool FlipX { get; set; }

        /// <summary>The name of the skin in use, null for the default skin.</summary>
        public string SkinName { get; private set; }

        public IEnumerable<Slot> Slots => slots.Values;

        /// <summary>The slot of that name, null where the data has none.</summary>
        public Slot FindSlot(string slotName)
        {
            if (slotName == null)
                throw new ArgumentNullException(nameof(slotName));
            if (!slots.TryGetValue(slotName, out var slot) && Data.HasSlot(slotName))
                slots[slotName] = slot = new Slot(slotName);
            return slot;
        }

        public void SetSkin(string skinName)
        {
            if (!Data.HasSkin(skinName))
                throw new ArgumentException("Skin not found: " + skinName, nameof(skinName));
            SkinName = skinName;
        }

        /// <summary>Shows the named attachment in the slot (null hides what it shows).</summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            var slot = FindSlot(slotName) ?? throw new Exception("Slot not found: " + slotName);
            slot.AttachmentName = attachmentName;
        }
    }
}
