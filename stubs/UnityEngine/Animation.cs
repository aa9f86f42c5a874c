// Stand-in for Unity's Animator (parameters, and a controller of named states with tags, lengths, behaviours and events,
// joined by transitions on conditions or at a state's end) and legacy Animation (named clips with lengths and events).
// Nothing is drawn: only time, state and the calls Unity would make.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorState state;
        internal float time;
        public bool IsName(string name) => state != null && (state.name == name || Animator.StringToHash(state.name) == Animator.StringToHash(name));
        public bool IsTag(string tag) => state != null && state.tag == tag;
        public float length => state?.length ?? 0;
        /// <summary>
        /// Because Tick wraps a looping state's time back into its length, normalizedTime stays
        /// below 1 here, while Unity's keeps rising past 1 with each loop; a state of length 0 or
        /// less gives 1.
        /// </summary>
        public float normalizedTime => state == null || state.length <= 0 ? 1 : time / state.length;
        public int shortNameHash => state == null ? 0 : Animator.StringToHash(state.name);
    }

    public enum AnimatorConditionMode { If, IfNot, Greater, Less, Equals, NotEqual }

    public class AnimatorCondition
    {
        public AnimatorConditionMode mode;
        public string parameter;
        public float threshold;
    }

    public class AnimatorTransition
    {
        public string destination;
        public bool hasExitTime;
        public List<AnimatorCondition> conditions = new List<AnimatorCondition>();

        public AnimatorTransition When(string parameter, AnimatorConditionMode mode = AnimatorConditionMode.If, float threshold = 0)
        {
            conditions.Add(new AnimatorCondition { parameter = parameter, mode = mode, threshold = threshold });
            return this;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;

        // Calls the scripts of the object for each event whose time lies in (from, to], while the clip or state still plays.
        internal static void Fire(GameObject target, List<AnimationEvent> events, float from, float to, Func<bool> stillPlaying)
        {
            foreach (AnimationEvent e in events.ToList())
                if (e.time > from && e.time <= to && stillPlaying())
                    foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToList())
                        Messages.Send(mb, e.functionName);
        }
    }

    public class AnimatorState
    {
        public string name, tag = "";
        public float length = 1f;
        public bool loop;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public List<AnimationEvent> events = new List<AnimationEvent>();
        public List<AnimatorTransition> transitions = new List<AnimatorTransition>();

        // A transition on conditions (add them with When); with exitTime, it waits for the state's end.
        public AnimatorTransition To(string destination, bool exitTime = false)
        {
            AnimatorTransition t = new AnimatorTransition { destination = destination, hasExitTime = exitTime };
            transitions.Add(t);
            return t;
        }
        public AnimatorState Event(float time, string functionName)
        {
            events.Add(new AnimationEvent { time = time, functionName = functionName });
            return this;
        }
    }

    // What a controller asset holds: states (the first is the default) and transitions from any state.
    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorState> states = new List<AnimatorState>();
        public AnimatorState anyState = new AnimatorState { name = "Any State" };

        public AnimatorState State(string name, float length = 1f, string tag = "", params StateMachineBehaviour[] behaviours)
        {
            AnimatorState s = new AnimatorState { name = name, length = length, tag = tag ?? "" };
            s.behaviours.AddRange(behaviours);
            states.Add(s);
            return s;
        }
        internal AnimatorState Find(string name) => states.FirstOrDefault(s => s.name == name);
        internal AnimatorState Find(int hash) => states.FirstOrDefault(s => Animator.StringToHash(s.name) == hash);
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] readonly Dictionary<string, float> values = new Dictionary<string, float>();
        [NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] AnimatorState current;
        [NonSerialized] float stateTime;
        [NonSerialized] Dictionary<AnimatorState, List<StateMachineBehaviour>> behaviourCopies;
        [NonSerialized] static bool hooked;

        public Animator()
        {
            if (hooked) return;
            hooked = true;
            Engine.updaters.Add(TickAll);
        }

        public static int StringToHash(string name) => name == null ? 0 : name.Aggregate(17, (h, c) => unchecked(h * 31 + c));

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public bool GetBool(string name) => values.TryGetValue(name, out float v) && v != 0;
        public void SetInteger(string name, int value) => values[name] = value;
        public int GetInteger(string name) => values.TryGetValue(name, out float v) ? (int)v : 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out float v) ? v : 0;
        public bool IsTriggerSet(string name) => triggers.Contains(name);

        /// <summary>
        /// The layer argument is ignored and the state is entered at once, so OnStateExit and
        /// OnStateEnter run inside this call, whereas Unity applies Play at the animator's next
        /// update; an unknown state does nothing, where Unity logs a warning.
        /// </summary>
        public void Play(string stateName, int layer = -1) => Enter(runtimeAnimatorController?.Find(stateName));
        public void Play(int stateNameHash, int layer = -1) => Enter(runtimeAnimatorController?.Find(stateNameHash));

        /// <summary>
        /// The layerIndex is ignored because the stub models a single layer, unlike Unity's layered
        /// controllers.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = current, time = stateTime };
        public string CurrentStateName => current?.name;

        static void TickAll(float dt)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Animator a in go.components.OfType<Animator>().ToList())
                        if (a.enabled && !a.destroyed) a.Tick(dt);
        }

        List<StateMachineBehaviour> Behaviours(AnimatorState s)
        {
            behaviourCopies ??= new Dictionary<AnimatorState, List<StateMachineBehaviour>>();
            if (!behaviourCopies.TryGetValue(s, out var list))
                behaviourCopies[s] = list = s.behaviours.Select(b => Instantiate(b)).ToList();
            return list;
        }

        void Enter(AnimatorState next)
        {
            if (next == null) return;
            if (current != null)
                foreach (StateMachineBehaviour b in Behaviours(current)) b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            current = next;
            stateTime = 0;
            foreach (StateMachineBehaviour b in Behaviours(current)) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
            FireEvents(-1, 0);
        }

        internal void Tick(float dt)
        {
            if (runtimeAnimatorController == null) return;
            if (current == null)
            {
                Enter(runtimeAnimatorController.states.FirstOrDefault());
                if (current == null) return;
            }
            float before = stateTime;
            stateTime += dt;
            if (current.loop && current.length > 0 && stateTime > current.length)
            {
                FireEvents(before, current.length);
                before = -1;
                stateTime %= current.length;
            }
            FireEvents(before, stateTime);
            AnimatorTransition t = runtimeAnimatorController.anyState.transitions.FirstOrDefault(Ready)
                                   ?? current.transitions.FirstOrDefault(Ready);
            if (t != null)
            {
                foreach (AnimatorCondition c in t.conditions) triggers.Remove(c.parameter);
                // The switch is instant with no blending, unlike Unity, where a transition can
                // blend the two states over a duration.
                Enter(runtimeAnimatorController.Find(t.destination));
            }
            else
                foreach (StateMachineBehaviour b in Behaviours(current)) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        bool Ready(AnimatorTransition t)
        {
            if (t.hasExitTime && stateTime < current.length) return false;
            if (!t.hasExitTime && t.conditions.Count == 0) return false;
            return t.conditions.All(Holds);
        }

        bool Holds(AnimatorCondition c)
        {
            float v = values.TryGetValue(c.parameter, out float x) ? x : 0;
            switch (c.mode)
            {
                case AnimatorConditionMode.If: return triggers.Contains(c.parameter) || v != 0;
                case AnimatorConditionMode.IfNot: return !triggers.Contains(c.parameter) && v == 0;
                case AnimatorConditionMode.Greater: return v > c.threshold;
                case AnimatorConditionMode.Less: return v < c.threshold;
                case AnimatorConditionMode.Equals: return v == c.threshold;
                default: return v != c.threshold;
            }
        }

        void FireEvents(float from, float to)
        {
            AnimatorState s = current;
            AnimationEvent.Fire(gameObject, s.events, from, to, () => current == s);
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        public AnimationClip Event(float time, string functionName)
        {
            events.Add(new AnimationEvent { time = time, functionName = functionName });
            return this;
        }
    }

    // Legacy Animation: named clips; Play starts one, PlayQueued follows the current; events call the object's scripts.
    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        [NonSerialized] AnimationClip playing;
        [NonSerialized] float time;
        [NonSerialized] bool autoDone;
        [NonSerialized] readonly Queue<AnimationClip> queue = new Queue<AnimationClip>();
        [NonSerialized] static bool hooked;

        public Animation()
        {
            if (hooked) return;
            hooked = true;
            Engine.updaters.Add(TickAll);
        }

        public AnimationClip AddClip(string name, float length)
        {
            AnimationClip c = new AnimationClip { name = name, length = length };
            clips.Add(c);
            return c;
        }

        public bool isPlaying => playing != null;
        public bool IsPlaying(string name) => playing?.name == name;

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string name)
        {
            AnimationClip c = clips.FirstOrDefault(x => x.name == name);
            if (c == null) return false;
            queue.Clear();
            playing = c;
            time = 0;
            Fire(-1, 0);
            return true;
        }
        public AnimationState PlayQueued(string name)
        {
            AnimationClip c = clips.FirstOrDefault(x => x.name == name);
            if (c == null) return null;
            if (playing == null) Play(name); else queue.Enqueue(c);
            // The returned object holds only the name and is not tied to the queued clip, so
            // changing it has no effect, unlike Unity's live AnimationState with its time, speed
            // and weight.
            return new AnimationState { name = name };
        }

        static void TickAll(float dt)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Animation a in go.components.OfType<Animation>().ToList())
                        if (a.enabled && !a.destroyed) a.Tick(dt);
        }

        void Tick(float dt)
        {
            if (!autoDone)
            {
                autoDone = true;
                if (playAutomatically && playing == null && clip != null) { Play(clip.name); return; }
            }
            if (playing == null) return;
            float before = time;
            time += dt;
            AnimationClip c = playing;
            Fire(before, Math.Min(time, c.length));
            // Every clip plays once and stops at its length, since this stub has no wrap mode to
            // loop a clip as Unity does.
            if (playing != c || time < c.length) return;
            playing = null;
            if (queue.Count > 0) { AnimationClip next = queue.Dequeue(); playing = next; time = 0; Fire(-1, 0); }
        }

        void Fire(float from, float to)
        {
            AnimationClip c = playing;
            AnimationEvent.Fire(gameObject, c.events, from, to, () => playing == c);
        }
    }

    public class AnimationState
    {
        public string name;
    }
}
