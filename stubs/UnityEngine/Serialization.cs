// Stand-in for Unity's serialization: JsonUtility (public and [SerializeField] fields, null strings and lists written empty,
// FromJsonOverwrite onto an existing object), Resources.Load (ScriptableObjects from Resources/<path>.json, prefabs the start
// registers, blank placeholder art), and the serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => obj == null ? "" : Write(obj).ToJsonString();

        // Like Unity, it needs no parameterless constructor: without one the object starts uninitialized.
        public static T FromJson<T>(string json)
        {
            // For a type derived from UnityEngine.Object, such as a MonoBehaviour or a
            // ScriptableObject, this stub builds a new instance and fills it. Unity's FromJson
            // throws an ArgumentException for such types and requires FromJsonOverwrite instead.
            object obj = typeof(T).IsValueType || typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(typeof(T), true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(T));
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (JsonNode.Parse(json) is JsonObject node) Read(node, objectToOverwrite, null);
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject)
                 && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) yield return f;
        }

        static JsonObject Write(object obj)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            JsonObject o = new JsonObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
                if (Serializable(f.FieldType)) o[f.Name] = WriteValue(f.GetValue(obj), f.FieldType);
            return o;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            // A list of lists, or a list of arrays, passes this check because only the element
            // type is tested. Unity's serializer does not serialize such nested containers.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine" && t.IsValueType;
        }

        static JsonNode WriteValue(object v, Type t)
        {
            if (t == typeof(string)) return JsonValue.Create((string)v ?? "");
            if (t == typeof(bool)) return JsonValue.Create((bool)v);
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
            if (t == typeof(float)) return JsonValue.Create((float)v);
            if (t == typeof(double)) return JsonValue.Create((double)v);
            if (t.IsPrimitive) return JsonValue.Create(Convert.ToInt64(v));
            // Every object reference is written with an instanceID of 0 in this stub. Unity writes
            // the referenced object's actual instance ID.
            if (typeof(Object).IsAssignableFrom(t)) return new JsonObject { ["instanceID"] = 0 };
            if (t.IsArray || t.IsGenericType)
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                JsonArray a = new JsonArray();
                if (v != null) foreach (object item in (IEnumerable)v) a.Add(WriteValue(item, e));
                return a;
            }
            return Write(v ?? Activator.CreateInstance(t, true));
        }

        // Sets the fields the JSON names; `resolve` turns a string into a referenced asset (Resources) or null (JsonUtility).
        internal static void Read(JsonObject node, object target, Func<string, Type, object> resolve)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
                if (node.TryGetPropertyValue(f.Name, out JsonNode value))
                    f.SetValue(target, ReadValue(value, f.FieldType, f.GetValue(target), resolve));
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static object ReadValue(JsonNode node, Type t, object existing, Func<string, Type, object> resolve)
        {
            if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t))
                return resolve != null && node is JsonValue pv && pv.TryGetValue(out string path) && path != "" ? resolve(path, t) : existing;
            if (t == typeof(string)) return node.ToString();
            if (t.IsEnum)
                return node is JsonValue ev && ev.TryGetValue(out string name) ? Enum.Parse(t, name) : Enum.ToObject(t, node.GetValue<JsonElement>().GetInt64());
            if (t.IsPrimitive) return node.GetValue<JsonElement>().Deserialize(t);
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                List<object> items = ((JsonArray)node).Select(n => ReadValue(n, e, null, resolve)).ToList();
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (node is JsonValue sv && sv.TryGetValue(out string text))
            {
                MethodInfo fromString = t.GetMethods(BindingFlags.Public | BindingFlags.Static)
                    .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == t && m.GetParameters()[0].ParameterType == typeof(string));
                if (fromString != null) return fromString.Invoke(null, new object[] { text });
            }
            object obj = existing ?? Activator.CreateInstance(t, true);
            if (node is JsonObject jo) Read(jo, obj, resolve);
            return obj;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Type[] art = { typeof(Sprite), typeof(Texture2D), typeof(Texture), typeof(AudioClip), typeof(Material), typeof(Audio.AudioMixer) };

        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Register(string path, Object asset) => registered[path] = asset;
        // Unloads every asset, so that the game's cached references to them compare equal to null and load again.
        internal static void Forget()
        {
            foreach (Object asset in loaded.Values.Concat(registered.Values)) asset.destroyed = true;
            loaded.Clear();
            registered.Clear();
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object prefab))
            {
                if (typeof(Component).IsAssignableFrom(type) && prefab is GameObject go) return go.GetComponent(type);
                return prefab;
            }
            if (loaded.TryGetValue(path, out Object cached) && type.IsInstanceOfType(cached)) return cached;
            Object asset = null;
            string file = Path.Combine(Folder, path + ".json");
            if (File.Exists(file) && (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)))
                asset = ReadAsset(file, type);
            else if (art.Any(a => type.IsAssignableFrom(a) && a != typeof(Texture)))
                asset = Placeholder(path, type);
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                loaded[path] = asset;
            }
            return asset;
        }

        static Object ReadAsset(string file, Type asked)
        {
            JsonObject node = (JsonObject)JsonNode.Parse(File.ReadAllText(file));
            Type type = asked;
            if (node.TryGetPropertyValue("$type", out JsonNode typeName))
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => SafeTypes(a))
                    .First(t => t.Name == typeName.ToString() || t.FullName == typeName.ToString());
            Object asset = (Object)Activator.CreateInstance(type, true);
            JsonUtility.Read(node, asset, (p, t) => Load(p, t));
            return asset;
        }

        static IEnumerable<Type> SafeTypes(System.Reflection.Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        // Missing art: a blank asset named after its path, 2048 pixels square.
        static Object Placeholder(string path, Type type)
        {
            if (type == typeof(AudioClip)) return new AudioClip();
            if (type == typeof(Material)) return new Material();
            if (type == typeof(Audio.AudioMixer)) return new Audio.AudioMixer();
            Texture2D tex = new Texture2D(2048, 2048) { name = Path.GetFileName(path) };
            if (type == typeof(Texture2D)) return tex;
            return Sprite.Create(tex, new Rect(0, 0, 2048, 2048), new Vector2(0.5f, 0.5f), 100);
        }
    }
}
