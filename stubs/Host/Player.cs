// Stand-in for the Unity player that hosts the game: the start registers its scenes and prefabs here, and the host
// runs frames (Frame, Wait) over the engine stand-in. Tests drive it directly; Reset starts a fresh world.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Player
    {
        public const float FrameTime = 1f / 60f;

        static Player() => TimeServer.Start();

        public static void RegisterScene(string name, Action build) => SceneManager.Register(name, build);

        // An asset object: it has no life cycle until it is instantiated.
        public static GameObject MakePrefab(string name, Action<GameObject> build)
        {
            GameObject prefab = new GameObject(name, true);
            build?.Invoke(prefab);
            return prefab;
        }

        public static void RegisterResource(string path, UnityEngine.Object asset) => Resources.Register(path, asset);

        public static void Frame(float dt = FrameTime) => Engine.Frame(dt);

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Frame(FrameTime);
        }

        // Destroys every object, forgets loaded scenes and resources, and reloads PlayerPrefs from $PLAYER_DATA.
        public static void Reset()
        {
            Engine.Reset();
            DG.Tweening.DOTween.Clear();
            Doozy.Engine.UI.UIPopupManager.Clear();
            I2.Loc.LocalizationManager.Reset();
            SceneManager.Forget();
            Resources.Forget();
            RemoteSettings.Forget();
            PlayerPrefs.Reload();
        }
    }
}
