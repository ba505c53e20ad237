// Stand-in for Unity's player loop and scene loading. The host registers each scene's maker under
// its name and runs frames; messages, coroutines and loads keep the engine's order, and an
// exception thrown by a message, a coroutine or a listener is written out while play goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static double time;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double wake;
        }

        // 1フレーム進める：読み込み待ちのシーン、Start、Update、コルーチンの順
        public static void Frame(float seconds)
        {
            Wake();
            SceneManagement.SceneManager.Load();
            time += seconds;
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b != null && b.awoken && b.enabled && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b != null && b.started && b.enabled) Send(b, "Update");
            routines.RemoveAll(r => r.owner == null || !r.owner.gameObject.activeInHierarchy);
            foreach (Routine r in routines.ToList())
                if (r.wake <= time) Step(r);
        }

        // すべてのオブジェクトとシーンの購読を消す
        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            routines.Clear();
            SceneManagement.SceneManager.Reset();
        }

        internal static void Wake()
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b != null && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine r)
        {
            bool more = false;
            Safe(() => more = r.steps.MoveNext());
            // Any other yielded value, including another coroutine, resumes on the next frame
            // here, whereas Unity waits for a yielded coroutine to finish.
            if (more) r.wake = time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
            else routines.Remove(r);
        }

        static void Send(MonoBehaviour b, string message) =>
            Safe(() => b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null));

        internal static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.Error.WriteLine(e.InnerException ?? e); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        static Scene active;
        static string next;

        public static Scene GetActiveScene() => active;

        // 次のフレームの前に読み込む
        public static void LoadScene(string sceneName) => next = sceneName;

        internal static void Load()
        {
            if (next == null) return;
            Engine.objects.Where(o => o.transform.parent == null && !o.persistent).ToList().ForEach(Object.Destroy);
            active = new Scene { name = next };
            next = null;
            Engine.Scenes[active.name]();
            Engine.Wake();
            Engine.Safe(() => sceneLoaded?.Invoke(active, LoadSceneMode.Single));
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            next = null;
        }
    }
}
