// Stand-in for Unity's static services: Debug (lines to $PLAYER_DATA/Player.log), Time, Application, PlayerPrefs
// (kept in $PLAYER_DATA/playerprefs.json), Input (fed by the host), Screen (1080 x 1920).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Every read of the path looks up PLAYER_DATA again, falls back to ./player-data and creates
    /// the folder, so a change to the variable moves the log and the prefs file at once.
    /// </summary>
    internal static class DataFolder
    {
        internal static string Path
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PLAYER_DATA");
                if (string.IsNullOrEmpty(dir)) dir = "./player-data";
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public static class Debug
    {
        static readonly object gate = new object();

        static void Write(string kind, object message)
        {
            lock (gate)
                File.AppendAllText(System.IO.Path.Combine(DataFolder.Path, "Player.log"), kind + message + Environment.NewLine);
        }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
        /// <summary>
        /// The body is empty here, so nothing is drawn; Unity draws the ray in the editor's Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float time => Engine.time;
        public static int frameCount => Engine.frameCount;
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// This stub always reports LinuxPlayer, while Unity reports the platform it really runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// The version comes from the assembly's version here; Unity reports the version set in the
        /// player settings.
        /// </summary>
        public static string version => typeof(Application).Assembly.GetName().Version?.ToString(3) ?? "1.0.0";
        public static int targetFrameRate = 60;
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath => System.IO.Path.Combine(DataFolder.Path, "playerprefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath) Reload();
                return values;
            }
        }

        internal static void Reload()
        {
            loadedFrom = FilePath;
            values = File.Exists(loadedFrom)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom)) ?? new Dictionary<string, JsonElement>()
                : new Dictionary<string, JsonElement>();
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue)
            => Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue)
            => Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save()
            => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode { None = 0, E = 101, G = 103, K = 107, R = 114 }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown;
        public static Vector3 mousePosition;

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Only button 0 can be down here; Unity also reports the right and middle buttons (1 and
        /// 2).
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }
}
