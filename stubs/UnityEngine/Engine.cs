// Stand-in for the Unity engine (UnityEngine): the frame loop, scenes, script messages, Invoke and
// coroutines. Engine is the small host-facing part that Unity's player would be; the rest mirrors
// the members the game's scripts call. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        private static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly MainThread scheduler = new MainThread();
        private static AsyncOperation _loading;
        private static int _frame;
        internal static bool started;
        internal static string activeScene;

        /// <summary>Host: registers the builder of a scene, as the build settings list a scene.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        internal static bool HasScene(string name) => scenes.ContainsKey(name);

        /// <summary>Host: takes an object (and its children) out of the scene to serve as a prefab.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (var child in prefab.transform.children) Prefab(child.gameObject);
            return prefab;
        }

        /// <summary>Host: destroys the current scene, builds the named one and starts it now.</summary>
        public static void LoadScene(string name) => Run(() => StartScene(name));

        /// <summary>Host: runs game code on the main thread, where task continuations come back to.</summary>
        public static void Run(Action action)
        {
            var task = new Task(action);
            task.RunSynchronously(scheduler);
            if (task.IsFaulted) ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
        }

        /// <summary>Host: runs one frame.</summary>
        public static void Frame() => Run(() =>
        {
            _frame++;
            Time.time += Time.deltaTime;
            foreach (var behaviour in toStart.ToList())
            {
                toStart.Remove(behaviour);
                if (behaviour.started || !behaviour) continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Broadcast("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            Broadcast("Update");
            foreach (var ticking in Object.FindObjectsOfType<ITick>()) Safe(() => ticking.Tick(Time.deltaTime));
            foreach (var invoke in invokes.Where(i => i.time <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.target) Send(invoke.target, invoke.method);
            }
            // Only a WaitWhile holds a coroutine here; any other yielded value, a nested coroutine
            // included, resumes it on the next frame, where Unity would wait for that coroutine to
            // finish.
            foreach (var coroutine in coroutines.ToList())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
                else if (coroutine.frame < _frame && !(coroutine.routine.Current is WaitWhile wait && wait.keepWaiting)) Step(coroutine);
            }
            scheduler.RunPending();
            DG.Tweening.Tween.UpdateAll(Time.deltaTime);
            if (_loading != null)
            {
                _loading.progress = 0.9f;
                if (_loading.allowSceneActivation)
                {
                    var done = _loading;
                    _loading = null;
                    StartScene(done.scene);
                    done.progress = 1f;
                    done.isDone = true;
                }
            }
        });

        internal static AsyncOperation Load(string name) => _loading = new AsyncOperation { scene = name };

        private static void StartScene(string name)
        {
            started = false;
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) go.DestroyNow();
            invokes.Clear();
            coroutines.Clear();
            toStart.Clear();
            _loading = null;
            DG.Tweening.Tween.KillAll();
            activeScene = name;
            scenes[name]();
            started = true;
            var roots = objects.Where(o => o.transform.parent == null && o.activeSelf)
                .OrderBy(o => o.GetComponent<Zenject.SceneContext>() == null).ToList();
            foreach (var root in roots) Life(root, true);
        }

        /// <summary>Wakes (Awake, OnEnable, Start to come) or disables an object and its active children.</summary>
        internal static void Life(GameObject go, bool enable)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.live != enable).ToList())
            {
                behaviour.live = enable;
                if (!enable)
                {
                    if (behaviour.enabled) Send(behaviour, "OnDisable");
                    continue;
                }
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                if (behaviour.enabled) Send(behaviour, "OnEnable");
                if (!behaviour.started) toStart.Add(behaviour);
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Life(child.gameObject, enable);
        }

        private static void Broadcast(string message)
        {
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                if (behaviour.started && behaviour.enabled && behaviour) Send(behaviour, message);
        }

        /// <summary>Calls a message method found by name on the most derived class that declares it, private ones too.</summary>
        internal static void Send(object target, string name, params object[] args)
        {
            var type = target.GetType();
            if (!messages.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                messages[(type, name)] = method;
            }
            // A missing method is skipped silently; Unity logs an error when SendMessage, by
            // default, or an animation event finds no receiver.
            if (method != null) Safe(() => method.Invoke(target, method.GetParameters().Length == 0 ? null : args));
        }

        /// <summary>Sends a message to every script of an object, as SendMessage does.</summary>
        internal static void SendAll(GameObject go, string name, params object[] args)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, name, args);
        }

        /// <summary>Runs a callback; an exception is logged and the frame goes on, as in the engine.</summary>
        internal static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Step((owner, routine, _frame - 1));
            return new Coroutine();
        }

        private static void Step((MonoBehaviour owner, IEnumerator routine, int frame) coroutine)
        {
            coroutines.Remove(coroutine);
            var alive = false;
            Safe(() => alive = coroutine.routine.MoveNext());
            if (alive) coroutines.Add((coroutine.owner, coroutine.routine, _frame));
        }

        /// <summary>The main thread's queue: continuations of tasks started by game code run here, in the frame.</summary>
        private sealed class MainThread : TaskScheduler
        {
            private readonly Queue<Task> _queue = new Queue<Task>();

            protected override void QueueTask(Task task)
            {
                lock (_queue) _queue.Enqueue(task);
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => TryExecuteTask(task);

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                lock (_queue) return _queue.ToArray();
            }

            public void RunPending()
            {
                while (true)
                {
                    Task task;
                    lock (_queue)
                    {
                        if (_queue.Count == 0) return;
                        task = _queue.Dequeue();
                    }
                    TryExecuteTask(task);
                }
            }
        }
    }

    /// <summary>A component the engine advances every frame (animators, video players).</summary>
    internal interface ITick
    {
        void Tick(float deltaTime);
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool live;
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Coroutine
    {
    }

    public class WaitWhile
    {
        private readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) => _predicate = predicate;
        public bool keepWaiting => _predicate();
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Application
    {
        public static bool CanStreamedLevelBeLoaded(string levelName) => Engine.HasScene(levelName);
    }

    public static class Time
    {
        /// <summary>
        /// Each frame lasts a fixed 0.02 seconds here and FixedUpdate runs once per frame; in Unity
        /// the frame time varies and FixedUpdate can run zero or several times in one frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString().Replace("\r", "").Replace('\n', ' '));
        public static void LogWarning(object message) => Log(message);
        /// <summary>
        /// Warnings and errors print as plain lines here, with no level or stack trace as Unity's
        /// console shows.
        /// </summary>
        public static void LogError(object message) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
        /// <summary>
        /// A second load replaces one still pending here; Unity queues each scene load and runs
        /// them in turn.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.Load(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
