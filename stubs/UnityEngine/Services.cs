// Stand-in for Unity's outside services: WWW (a real HTTP GET; the host points its addresses at its local time server),
// RemoteSettings (read from $PLAYER_DATA/remote-settings.json, else every key answers its default), Social (sign-in fails,
// leaderboards load no scores, the leaderboard UI is logged), and the Android bridge (calls are logged, results are defaults).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        // Set by the host: where a request for an address really goes.
        internal static Func<string, string> redirect = url => url;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task<string> request;
        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            string target = redirect(url);
            request = Task.Run(async () =>
            {
                HttpResponseMessage response = await client.GetAsync(target, cancel.Token);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync(cancel.Token);
            });
        }

        public bool isDone => request.IsCompleted;
        public string error => request.IsFaulted ? (request.Exception?.InnerException?.Message ?? "error") : request.IsCanceled ? "canceled" : null;
        public string text => request.IsCompletedSuccessfully ? request.Result : "";
        public void Dispose() => cancel.Cancel();
    }

    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        static Dictionary<string, JsonElement> values;
        static UpdatedEventHandler updated;

        // Subscribing asks for the settings, which arrive (and raise Updated) on a later frame.
        public static event UpdatedEventHandler Updated
        {
            add
            {
                updated += value;
                MonoBehaviourless.Later(Load);
            }
            remove { updated -= value; }
        }

        static Dictionary<string, JsonElement> Read()
        {
            string file = Path.Combine(DataFolder.Path, "remote-settings.json");
            return File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                : new Dictionary<string, JsonElement>();
        }

        internal static void Load()
        {
            values = Read();
            updated?.Invoke();
        }

        // The settings last fetched are there from the start, as Unity keeps them between runs.
        static bool TryGet(string key, out JsonElement v) => (values ??= Read()).TryGetValue(key, out v);
        public static int GetInt(string key, int defaultValue) => TryGet(key, out JsonElement v) && v.TryGetInt32(out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => TryGet(key, out JsonElement v) && v.TryGetSingle(out float f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue) => TryGet(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static bool GetBool(string key, bool defaultValue)
            => TryGet(key, out JsonElement v) && (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) ? v.GetBoolean() : defaultValue;

        internal static void Forget() { values = null; updated = null; }
    }

    // Work queued for the next frame by stand-ins that have no object of their own.
    internal static class MonoBehaviourless
    {
        static readonly List<Action> queued = new List<Action>();
        static bool hooked;

        internal static void Later(Action a)
        {
            queued.Add(a);
            if (hooked) return;
            hooked = true;
            Engine.updaters.Add(_ =>
            {
                Action[] now = queued.ToArray();
                queued.Clear();
                foreach (Action x in now) x();
            });
        }
    }

    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public string userName => "";
            public string id => "";
            public bool underage => false;
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social: sign-in is not available here");
                callback?.Invoke(false);
            }
        }

        class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
            public IScore[] scores { get; private set; } = new IScore[0];
            public void LoadScores(Action<bool> callback)
            {
                Debug.Log("Social: no scores for leaderboard " + id);
                callback?.Invoke(false);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();
        public static ILeaderboard CreateLeaderboard() => new Leaderboard();
        public static void ShowLeaderboardUI() => Debug.Log("Social: ShowLeaderboardUI");
    }

    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJava " + className + "." + methodName);
            foreach (object a in args) (a as AndroidJavaRunnable)?.Invoke();
        }
        public void CallStatic(string methodName, params object[] args)
            => Debug.Log("AndroidJava " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default;
        }
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IScore { }

    public interface ILocalUser
    {
        string userName { get; }
        string id { get; }
        bool underage { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }
}

namespace UnityEngine.Networking
{
    // Only imported by the game (TimeChecker); the web request it would name.
    public class UnityWebRequest { }
}

namespace UnityEngine.UIElements
{
    // Only imported by the game (XiuGudongEffectCtr).
    public class VisualElement { }
}

namespace AOT
{
    // Only imported by the game (Mediation): marks a static method that native code calls back.
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
