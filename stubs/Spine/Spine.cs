// Stand-in for the Spine runtime's API (Spine, Spine.Unity, Spine.Unity.AttachmentTools), written from the game's calls.
// Skeletons are blank placeholder data: every skin, slot, attachment and animation asked for exists (nothing returns
// null) and every animation lasts SkeletonData.DefaultAnimationDuration. SkeletonAnimation/SkeletonGraphic own an
// AnimationState that advances with the host's frames (UnityEngine.Engine.updaters) while the component is active:
// a track entry's Complete fires when a non-looping animation ends and at the end of each loop of a looping one, and an
// added animation starts when the one before it completes (plus its delay). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    // An animation of the placeholder skeleton data (Spine calls this class Animation; the name here keeps it apart
    // from UnityEngine.Animation in files that import both namespaces).
    public class SpineAnimation
    {
        public string Name { get; }
        public float Duration { get; set; }

        public SpineAnimation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry
    {
        internal float delayLeft;
        internal float nextComplete;
        internal bool completedOnce;

        public SpineAnimation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; internal set; }
        public float TrackTime { get; internal set; }

        public event TrackEntryDelegate Complete;

        internal void RaiseComplete()
        {
            if (Complete == null) return;
            try
            {
                Complete(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public override string ToString() => Animation?.Name ?? "<none>";
    }

    public class AnimationState
    {
        sealed class Track
        {
            internal TrackEntry current;
            internal readonly List<TrackEntry> queue = new List<TrackEntry>();
        }

        readonly SkeletonData data;
        readonly Dictionary<int, Track> tracks = new Dictionary<int, Track>();

        internal AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        Track GetTrack(int index)
        {
            if (!tracks.TryGetValue(index, out Track t)) tracks[index] = t = new Track();
            return t;
        }

        TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            SpineAnimation a = data.FindAnimation(animationName);
            return new TrackEntry { Animation = a, TrackIndex = trackIndex, Loop = loop, nextComplete = a.Duration };
        }

        // Plays the animation on the track now, dropping what the track was playing or had queued.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Track t = GetTrack(trackIndex);
            t.queue.Clear();
            TrackEntry e = NewEntry(trackIndex, animationName, loop);
            t.current = e;
            return e;
        }

        // Queues the animation after the track's last entry: it starts when that entry completes (its current loop,
        // for a looping one) plus `delay`; on an empty track it starts after `delay`.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Track t = GetTrack(trackIndex);
            TrackEntry e = NewEntry(trackIndex, animationName, loop);
            if (t.current == null)
            {
                e.Delay = Math.Max(0f, delay);
                e.delayLeft = e.Delay;
                t.current = e;
            }
            else
            {
                e.Delay = delay;
                t.queue.Add(e);
            }
            return e;
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out Track t) ? t.current : null;

        public void Update(float delta)
        {
            if (delta <= 0f) return;
            foreach (Track t in tracks.Values.ToList()) Advance(t, delta);
        }

        void Advance(Track t, float delta)
        {
            TrackEntry e = t.current;
            if (e == null) return;
            if (e.delayLeft > 0f)
            {
                e.delayLeft -= delta;
                if (e.delayLeft > 0f) return;
                delta = -e.delayLeft;
                e.delayLeft = 0f;
            }
            e.TrackTime += delta;
            float duration = Math.Max(e.Animation.Duration, 0f);
            for (int guard = 0; t.current == e && guard < 1000; guard++)
            {
                float completedAt;
                if (e.TrackTime >= e.nextComplete - 1e-5f && (e.Loop || !e.completedOnce))
                {
                    completedAt = e.nextComplete;
                    e.completedOnce = true;
                    e.nextComplete = e.Loop && duration > 0f ? completedAt + duration : float.MaxValue;
                    e.RaiseComplete();
                    if (t.current != e) return;
                    if (t.queue.Count == 0) continue;
                }
                else if (!e.Loop && e.completedOnce && t.queue.Count > 0) completedAt = e.TrackTime;
                else return;
                // The next queued entry starts at this completion, after its own delay.
                TrackEntry next = t.queue[0];
                t.queue.RemoveAt(0);
                next.delayLeft = Math.Max(0f, next.Delay);
                t.current = next;
                float over = e.TrackTime - completedAt;
                if (over > 0f) Advance(t, over);
                return;
            }
        }
    }

    public class Attachment
    {
        public string Name { get; }
        internal Sprite sprite;
        internal Material material;

        public Attachment(string name)
        {
            Name = name;
        }
    }

    public class Skin
    {
        readonly Dictionary<(int slot, string name), Attachment> attachments = new Dictionary<(int, string), Attachment>();

        public string Name { get; }

        public Skin(string name)
        {
            Name = name;
        }

        // The attachment under the key; a blank one is made for a key the placeholder data lacks.
        public Attachment GetAttachment(int slotIndex, string name)
        {
            var key = (slotIndex, name ?? "");
            if (!attachments.TryGetValue(key, out Attachment a)) attachments[key] = a = new Attachment(name ?? "");
            return a;
        }

        public void SetAttachment(int slotIndex, string name, Attachment attachment) => attachments[(slotIndex, name ?? "")] = attachment;

        internal void CopyInto(Skin other)
        {
            foreach (var pair in attachments) other.attachments[pair.Key] = pair.Value;
        }
    }

    public class SkeletonData
    {
        // How long every animation of placeholder data lasts, in seconds.
        public static float DefaultAnimationDuration = 1f;

        readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();
        readonly Dictionary<string, int> slots = new Dictionary<string, int>();
        readonly Dictionary<string, SpineAnimation> animations = new Dictionary<string, SpineAnimation>();

        public Skin FindSkin(string skinName)
        {
            string key = skinName ?? "";
            if (!skins.TryGetValue(key, out Skin s)) skins[key] = s = new Skin(key);
            return s;
        }

        public int FindSlotIndex(string slotName)
        {
            string key = slotName ?? "";
            if (!slots.TryGetValue(key, out int i)) slots[key] = i = slots.Count;
            return i;
        }

        public SpineAnimation FindAnimation(string animationName)
        {
            string key = animationName ?? "";
            if (!animations.TryGetValue(key, out SpineAnimation a)) animations[key] = a = new SpineAnimation(key, DefaultAnimationDuration);
            return a;
        }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; }
        public Skin Skin { get; private set; }

        internal Skeleton(SkeletonData data)
        {
            Data = data;
            Skin = data.FindSkin("default");
        }

        public int FindSlotIndex(string slotName) => Data.FindSlotIndex(slotName);
        public void SetSkin(Skin newSkin) => Skin = newSkin ?? Data.FindSkin("default");
        public void SetSlotsToSetupPose() { }
    }
}

namespace Spine.Unity
{
    // What a Spine component owns: its placeholder data, skeleton and animation state; the states of active components
    // advance once per frame.
    internal sealed class SkeletonCore
    {
        internal readonly SkeletonData data = new SkeletonData();
        internal readonly Skeleton skeleton;
        internal readonly AnimationState state;

        static readonly List<(Component owner, SkeletonCore core)> live = new List<(Component, SkeletonCore)>();
        static readonly Action<float> tick = Tick;

        SkeletonCore()
        {
            skeleton = new Skeleton(data);
            state = new AnimationState(data);
        }

        internal static SkeletonCore For(Component owner)
        {
            if (!Engine.updaters.Contains(tick)) Engine.updaters.Add(tick);
            SkeletonCore core = new SkeletonCore();
            live.Add((owner, core));
            return core;
        }

        internal static void Clear() => live.Clear();

        static void Tick(float dt)
        {
            live.RemoveAll(l => l.owner == null);
            foreach (var (owner, core) in live.ToList())
                if (owner.gameObject.Live && (owner is Behaviour b ? b.isActiveAndEnabled : owner.gameObject.activeInHierarchy))
                    core.state.Update(dt);
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        [NonSerialized] SkeletonCore core;
        SkeletonCore Core => core ?? (core = SkeletonCore.For(this));

        public AnimationState AnimationState => Core.state;
        public AnimationState state => Core.state;
        public Skeleton Skeleton => Core.skeleton;

        // Advances the animation state by deltaTime now (0 only re-applies the pose).
        public void Update(float deltaTime) => Core.state.Update(deltaTime);
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        [NonSerialized] SkeletonCore core;
        SkeletonCore Core => core ?? (core = SkeletonCore.For(this));

        public AnimationState AnimationState => Core.state;
        public Skeleton Skeleton => Core.skeleton;
    }

    // Follows a skeleton's bounding-box attachment with colliders; here a plain component.
    public class BoundingBoxFollower : MonoBehaviour { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSkin : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSlot : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAttachment : Attribute
    {
        public string SlotField { get; }
        public string SkinField { get; }

        public SpineAttachment(string slotField = "", string skinField = "")
        {
            SlotField = slotField;
            SkinField = skinField;
        }
    }
}

namespace Spine.Unity.AttachmentTools
{
    public static class AtlasUtilities
    {
        // A copy of the skin under a new name, with a fresh material and atlas texture standing for the repacked art.
        public static Skin GetRepackedSkin(this Skin o, string newName, Material materialPropertySource, out Material outputMaterial,
            out Texture2D outputTexture, int maxAtlasSize = 1024, int padding = 2, TextureFormat textureFormat = TextureFormat.RGBA32)
        {
            Skin skin = new Skin(newName);
            o?.CopyInto(skin);
            outputTexture = new Texture2D(maxAtlasSize, maxAtlasSize) { name = newName };
            outputMaterial = new Material { name = newName, mainTexture = outputTexture };
            return skin;
        }
    }

    public static class AttachmentCloneExtensions
    {
        // A copy of the attachment that shows the given sprite.
        public static Attachment GetRemappedClone(this Attachment o, Sprite sprite, Material sourceMaterial,
            bool premultiplyAlpha = true, bool cloneMeshAsLinked = true)
            => new Attachment(o?.Name ?? sprite?.name ?? "") { sprite = sprite, material = sourceMaterial };
    }
}
