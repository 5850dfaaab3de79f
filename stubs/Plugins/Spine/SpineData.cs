// Stand-in for the Spine runtime's skeleton data (3.5): animations with their durations and events, slots and bones, read from a plain text file.
using System.Collections.Generic;
using System.Globalization;

namespace Spine
{
    public class ExposedList<T> : List<T>
    {
    }

    public class AtlasPage
    {
    }

    public class EventData
    {
        public string Name { get; private set; }
        public int Int;
        public float Float;
        public string String;

        public EventData(string name)
        {
            Name = name;
        }
    }

    public class Event
    {
        public EventData Data { get; private set; }
        public float Time { get; private set; }
        public int Int;
        public float Float;
        public string String;

        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
            Int = data.Int;
            Float = data.Float;
            String = data.String;
        }
    }

    public class Animation
    {
        public string Name { get; private set; }
        public float Duration;
        // the animation's events (time, data), in time order
        public List<KeyValuePair<float, EventData>> Events = new List<KeyValuePair<float, EventData>>();

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    public class Bone
    {
        public float X, Y;
        public float WorldX, WorldY;

        public Bone(float x, float y)
        {
            X = WorldX = x;
            Y = WorldY = y;
        }
    }

    public class Slot
    {
        public string Name { get; private set; }
        public Bone Bone { get; private set; }

        public Slot(string name, Bone bone)
        {
            Name = name;
            Bone = bone;
        }
    }

    public class SkeletonData
    {
        public const float DEFAULT_DURATION = 1f;

        public List<Animation> Animations = new List<Animation>();
        public List<KeyValuePair<string, Bone>> SlotSetup = new List<KeyValuePair<string, Bone>>();

        /// <summary>
        /// A null name is compared like any other name here, while the Spine runtime throws
        /// ArgumentNullException for a null name.
        /// </summary>
        public Animation FindAnimation(string animationName)
        {
            return Animations.Find(a => a.Name == animationName);
        }

        // Lines: "slot <name> <x> <y>", "animation <name> <seconds>", "event <animation> <seconds> <name> [int] [float] [string...]"
        public static SkeletonData Parse(string text)
        {
            SkeletonData data = new SkeletonData();
            foreach (string raw in (text ?? string.Empty).Split('\n'))
            {
                string[] f = raw.Trim().Split(new[] { ' ', '\t' }, 7, System.StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 3 || f[0].StartsWith("#"))
                {
                    continue;
                }
                switch (f[0])
                {
                    case "slot":
                        data.SlotSetup.Add(new KeyValuePair<string, Bone>(f[1], new Bone(Num(f, 2), Num(f, 3))));
                        break;
                    case "animation":
                        data.Animations.Add(new Animation(f[1], Num(f, 2)));
                        break;
                    case "event":
                        EventData e = new EventData(f[3]);
                        e.Int = (int)Num(f, 4);
                        e.Float = Num(f, 5);
                        e.String = f.Length > 6 ? f[6] : string.Empty;
                        Animation anim = data.FindAnimation(f[1]);
                        anim.Events.Add(new KeyValuePair<float, EventData>(Num(f, 2), e));
                        anim.Events.Sort((a, b) => a.Key.CompareTo(b.Key));
                        break;
                }
            }
            return data;
        }

        static float Num(string[] f, int i)
        {
            return f.Length > i ? float.Parse(f[i], CultureInfo.InvariantCulture) : 0f;
        }
    }

    public class Skeleton
    {
        public ExposedList<Slot> Slots { get; private set; }
        public float R = 1f, G = 1f, B = 1f, A = 1f;

        public Skeleton(SkeletonData data)
        {
            Slots = new ExposedList<Slot>();
            foreach (KeyValuePair<string, Bone> s in data.SlotSetup)
            {
                Slots.Add(new Slot(s.Key, new Bone(s.Value.X, s.Value.Y)));
            }
            // When the data has no slot lines, one slot named root at the origin is added here.
            // The Spine runtime builds slots only from the skeleton data.
            if (Slots.Count == 0)
            {
                Slots.Add(new Slot("root", new Bone(0f, 0f)));
            }
        }

        /// <summary>
        /// Copies each bone's setup X and Y into its world position. The Spine runtime instead
        /// resets bone and slot setup values and leaves world positions to UpdateWorldTransform.
        /// </summary>
        public void SetToSetupPose()
        {
            foreach (Slot slot in Slots)
            {
                slot.Bone.WorldX = slot.Bone.X;
                slot.Bone.WorldY = slot.Bone.Y;
            }
        }

        public void SetColor(UnityEngine.Color color)
        {
            R = color.r;
            G = color.g;
            B = color.b;
            A = color.a;
        }
    }
}
