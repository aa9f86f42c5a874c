// Stand-in for Unity's scene management: scenes are builders the start registers by name; loading one (at the start of the
// next frame) destroys every object not kept by DontDestroyOnLoad, then runs the builder. LoadSceneAsync reaches 0.9 and waits for allowSceneActivation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action activate;
        internal float started;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : Math.Min(0.9f, (Time.time - started) / 0.5f * 0.9f);

        internal void Tick()
        {
            if (isDone || progress < 0.9f || !allowSceneActivation) return;
            isDone = true;
            activate();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static int requested = -1;
        static bool hooked;

        internal static void Register(string name, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, build));
            if (hooked) return;
            hooked = true;
            Engine.updaters.Add(_ => { foreach (AsyncOperation op in pending.ToList()) { op.Tick(); if (op.isDone) pending.Remove(op); } });
        }

        internal static void Forget()
        {
            active = new Scene { name = "", buildIndex = -1 };
            requested = -1;
            pending.Clear();
        }

        // A requested scene replaces the current one at the start of the next frame, as in Unity.
        internal static void LoadRequested()
        {
            if (requested < 0) return;
            int index = requested;
            requested = -1;
            foreach (GameObject root in Engine.Roots())
                if (!root.keepOnLoad) Engine.DestroyNow(root);
            active = new Scene { name = scenes[index].name, buildIndex = index };
            scenes[index].build();
        }

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName), LoadSceneMode.Single, sceneName);
        /// <summary>
        /// The mode argument is never used here, so Additive behaves like Single and destroys every
        /// object not kept by DontDestroyOnLoad. Unity's Additive load keeps the current scene's
        /// objects.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(sceneBuildIndex, mode, "#" + sceneBuildIndex);

        static void LoadScene(int index, LoadSceneMode mode, string asked)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            requested = index;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { started = Time.time };
            op.activate = () => LoadScene(sceneName);
            pending.Add(op);
            return op;
        }
    }
}
