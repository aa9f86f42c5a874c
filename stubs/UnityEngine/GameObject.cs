// Stand-in for Unity's GameObject, Transform and RectTransform: active flags, components (any type, interfaces included),
// a parent/child hierarchy with world and local position, rotation and scale.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        // An asset (prefab) object lives outside the scene: no life cycle until it is instantiated.
        internal bool asset;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            Transform tr = new Transform { owner = this };
            components.Add(tr);
            if (!asset) Engine.AddRoot(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => !asset && !destroyed && !transform.Root.gameObject.asset;

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool before = activeInHierarchy;
            selfActive = value;
            if (Live && before != activeInHierarchy) Engine.Propagate(this, activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return ToRect();
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (Live && activeInHierarchy) Engine.Activate(c);
            return c;
        }

        // Swaps the plain Transform for a RectTransform, as Unity does for UI objects.
        RectTransform ToRect()
        {
            if (transform is RectTransform rt) return rt;
            Transform old = transform;
            rt = new RectTransform { owner = this };
            rt.CopyFrom(old);
            components[0] = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject go in Walk(includeInactive))
                foreach (Component c in go.components) if (c is T t) return t;
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => Walk(includeInactive).SelectMany(go => go.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject go in child.gameObject.Walk(includeInactive)) yield return go;
        }

        // An active object by name, or by a path such as "Canvas/Panel/Button".
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in Engine.Roots())
                foreach (GameObject go in root.Walk(false))
                    if (go.name == parts[parts.Length - 1] && go.PathEndsWith(parts)) return go;
            return null;
        }
        bool PathEndsWith(string[] parts)
        {
            Transform t = transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.gameObject.name != parts[i]) return false;
            return true;
        }
    }

    public class Transform : Component, System.Collections.IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void CopyFrom(Transform o)
        {
            parentTransform = o.parentTransform;
            children.AddRange(o.children);
            localPosition = o.localPosition; localRotation = o.localRotation; localScale = o.localScale;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(o)] = this;
            foreach (Transform c in children) c.parentTransform = this;
        }

        internal Transform Root => parentTransform == null ? this : parentTransform.Root;
        public Transform root => Root;
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// A root object always reports index 0 here, and SetSiblingIndex below leaves it where it
        /// is, while Unity orders root objects within their scene and gives each its place.
        /// </summary>
        public int GetSiblingIndex() => parentTransform?.children.IndexOf(this) ?? 0;
        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public System.Collections.IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : parentTransform.rotation.Inverse() * value; }
        }
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Vector3 TransformPoint(Vector3 local) => position + rotation * Vector3.Scale(lossyScale, local);
        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 v = rotation.Inverse() * (world - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy, wasLive = gameObject.Live;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.asset) Engine.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            if (gameObject.Live && (!wasLive || wasActive != gameObject.activeInHierarchy))
                Engine.Propagate(gameObject, gameObject.activeInHierarchy);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Here the anchored position is just the local x and y, while Unity's is measured from the
        /// anchors' reference point, so it equals the local position only when that point coincides
        /// with the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// The rectangle is always centred on the object and sized by sizeDelta alone, while
        /// Unity's rect follows the pivot and, for stretched anchors, the parent's size.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
