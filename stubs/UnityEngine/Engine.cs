// Stand-in for Unity's player loop: the scene's root objects, the life-cycle messages (found by name, private ones too),
// coroutines and Invoke, the end-of-frame destroy queue, and Instantiate's cloning of serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        // Per-frame work of other stand-ins (tweens, animators, Spine), run after coroutines.
        internal static readonly List<Action<float>> updaters = new List<Action<float>>();
        internal static float time, deltaTime;
        internal static int frameCount;

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);
        internal static List<GameObject> Roots() => roots.Where(r => !r.destroyed).ToList();
        internal static IEnumerable<GameObject> LiveObjects() => Roots().SelectMany(r => r.Walk(true)).ToList();

        internal static IEnumerable<MonoBehaviour> ActiveBehaviours()
            => Roots().SelectMany(r => r.Walk(false)).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled && !b.destroyed).ToList();

        // Awake once, then OnEnable if enabled: for a component that has just come alive in an active object.
        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Send(mb, "OnEnable");
        }

        internal static void Propagate(GameObject go, bool active)
        {
            if (active)
            {
                foreach (GameObject g in go.Walk(false).ToList())
                    foreach (Component c in g.components.ToList()) Activate(c);
            }
            else
            {
                foreach (GameObject g in go.Walk(true).Where(g => !g.activeInHierarchy || g == go).ToList())
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    {
                        Scheduler.StopAll(mb);
                        if (mb.awoken && mb.enabled) Messages.Send(mb, "OnDisable");
                    }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy && go.Live;
                foreach (GameObject g in go.Walk(true).ToList())
                {
                    foreach (Component c in g.components.ToList()) Kill(c, wasActive && g.activeInHierarchy);
                    g.destroyed = true;
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                Kill(c, c.gameObject.activeInHierarchy && c.gameObject.Live);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Kill(Component c, bool active)
        {
            if (c is MonoBehaviour mb)
            {
                Scheduler.StopAll(mb);
                if (active && mb.awoken && mb.enabled) Messages.Send(mb, "OnDisable");
                if (mb.awoken) Messages.Send(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // One frame of Unity's loop: a requested scene load, Start for the newly enabled, Update, coroutines and invokes, other stand-ins, then destroys.
        internal static void Frame(float dt)
        {
            deltaTime = dt;
            time += dt;
            frameCount++;
            SceneManagement.SceneManager.LoadRequested();
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                if (Messages.Send(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
            }
            // Only Update is sent each frame, while Unity also sends FixedUpdate and LateUpdate,
            // which no code here ever calls.
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Messages.Send(mb, "Update");
            Scheduler.Tick();
            foreach (Action<float> u in updaters.ToList()) u(dt);
            FlushDestroy();
        }

        // Forgets the whole world (for a fresh start of the host).
        internal static void Reset()
        {
            foreach (GameObject r in Roots()) DestroyNow(r);
            roots.Clear();
            destroyQueue.Clear();
            Scheduler.Clear();
            time = 0;
            frameCount = 0;
        }
    }

    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters);
            return cache[key] = found;
        }

        internal static bool Has(object target, string name, int argCount = 0) => Find(target.GetType(), name, argCount) != null;

        // Calls the named method if the object has it; an exception is logged and the frame goes on, as in Unity.
        internal static object Send(object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waitFor;
        internal bool done;
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.Where(c => c.owner == (object)owner).ToList()) { co.done = true; running.Remove(co); }
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner));
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
            => invokes.Add((owner, method, Engine.time + delay));

        internal static void Clear() { running.Clear(); invokes.Clear(); }

        internal static void Tick()
        {
            foreach (Coroutine co in running.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; running.Remove(co); continue; }
                if (co.waitFor != null && !co.waitFor()) continue;
                co.waitFor = null;
                Step(co);
            }
            foreach (var inv in invokes.Where(i => i.due <= Engine.time).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Messages.Send(inv.owner, inv.method);
            }
        }

        // Runs the coroutine to its next yield and turns what it yields into a wait.
        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    co.stack.Clear();
                    break;
                }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                switch (y)
                {
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        float due = Engine.time + w.seconds;
                        co.waitFor = () => Engine.time >= due - 1e-4f;
                        return;
                    case WaitUntil u:
                        co.waitFor = u.predicate;
                        return;
                    case Coroutine other:
                        co.waitFor = () => other.done;
                        return;
                    case AsyncOperation op:
                        co.waitFor = () => op.isDone;
                        return;
                    default:
                        int frame = Engine.frameCount;
                        co.waitFor = () => Engine.frameCount > frame;
                        return;
                }
            }
            co.done = true;
            running.Remove(co);
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneHierarchy(go, parent, position, rotation);
            if (original is Component comp)
            {
                GameObject clone = CloneHierarchy(comp.gameObject, parent, position, rotation);
                int index = comp.gameObject.components.IndexOf(comp);
                return clone.components[index];
            }
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneHierarchy(GameObject original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject root = Shell(original, map);
            root.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
                else if (pair.Key is Transform srcT) CopyTransform(srcT, (Transform)pair.Value);
            root.transform.parentTransform = null;
            if (parent != null)
            {
                Engine.RemoveRoot(root);
                root.transform.parentTransform = parent;
                parent.children.Add(root.transform);
            }
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (root.Live && root.activeInHierarchy) Engine.Propagate(root, true);
            return root;
        }

        // Creates the objects and components of the copy, with no life cycle yet.
        static GameObject Shell(GameObject src, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(src.name, true) { layer = src.layer, tag = src.tag };
            copy.asset = false;
            copy.selfActive = src.activeSelf;
            map[src] = copy;
            if (src.transform is RectTransform) copy.AddComponent(typeof(RectTransform));
            map[src.transform] = copy.transform;
            foreach (Component c in src.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = Shell(child.gameObject, map);
                cg.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cg.transform);
            }
            if (src.transform.parentTransform == null || !map.ContainsKey(src.transform.parentTransform)) Engine.AddRoot(copy);
            return copy;
        }

        static void CopyTransform(Transform src, Transform dst)
        {
            dst.localPosition = src.localPosition;
            dst.localRotation = src.localRotation;
            dst.localScale = src.localScale;
            if (src is RectTransform rs && dst is RectTransform rd) rd.sizeDelta = rs.sizeDelta;
        }

        static readonly Assembly stubAssembly = typeof(Object).Assembly;

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly && f.DeclaringType.Assembly != stubAssembly || f.IsNotSerialized) return false;
            if (f.DeclaringType.Assembly == stubAssembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type>
            { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _: return v;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            Type t = v.GetType();
            // A delegate is passed to the clone as the same reference, while Unity does not
            // serialize delegate fields, so its clone keeps the value the new object is
            // constructed with.
            if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Assembly == stubAssembly || v is Delegate) return v;
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
