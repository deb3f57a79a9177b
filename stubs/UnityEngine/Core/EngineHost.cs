// Engine stand-in: the host's side of the engine — registered scenes, the frame loop in the engine's order
// (Start, FixedUpdate and 2D physics, Update, Invoke, await continuations, LateUpdate, scene loads,
// end-of-frame Destroy), and a reset of all engine state between runs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        internal static readonly SceneRecord DontDestroyScene = new SceneRecord(-1, "DontDestroyOnLoad");
        private static readonly SceneRecord AssetScene = new SceneRecord(-1, "Assets", true);
        private static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        private static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        private static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly FrameSynchronizationContext context = new FrameSynchronizationContext();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static SceneRecord loadingScene;
        private static bool makingPrefab;
        private static float fixedTime;
        private static int creationCounter;

        /// <summary>Exceptions thrown by the game's scripts; the engine logs them and goes on.</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        /// <summary>When true, a frame lasts at least its deltaTime of real time, so Task.Delay keeps pace with frames.</summary>
        public static bool RealTime { get; set; } = true;

        internal static bool Building => loadingScene != null;

        internal static SceneRecord ActiveScene { get; private set; }

        internal static SceneRecord SceneForNewObject => makingPrefab ? AssetScene : loadingScene ?? ActiveScene ?? DontDestroyScene;

        internal static int NextCreationIndex() => creationCounter++;

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = (name, build);
        }

        internal static bool HasScene(int buildIndex) => scenes.ContainsKey(buildIndex);

        /// <summary>Loads scene 0, as the engine does when the program starts.</summary>
        public static void LoadFirstScene()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            Load(0, LoadSceneMode.Single);
        }

        /// <summary>A GameObject that belongs to no scene and gets no messages: a prefab to instantiate.</summary>
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            makingPrefab = true;
            try
            {
                return new GameObject(name, components);
            }
            finally
            {
                makingPrefab = false;
            }
        }

        internal static IEnumerable<T> Live<T>()
        {
            return allObjects.Where(go => go.IsLive).SelectMany(go => go.components.OfType<T>()).ToList();
        }

        /// <summary>
        /// Unlike Unity, which measures each frame, the caller sets deltaTime here: unscaled time
        /// advances by exactly that much, and scaled time by that much times timeScale.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            long frameStart = clock.ElapsedTicks;
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            float frameDelta = Time.deltaTime;

            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enableCalled && !b.started))
            {
                behaviour.started = true;
                behaviour.CallMessage("Start", null);
            }

            fixedTime += frameDelta;
            // Unlike Unity, there is no Time.maximumDeltaTime cap, so a long frame runs every
            // fixed step it covers and the remainder carries over; with a 0.02 step and 1/60
            // frames, about five frames in six run one FixedUpdate and the sixth runs none.
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send(behaviours, "FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }

            Time.deltaTime = frameDelta;
            Send(behaviours, "Update");
            RunInvokes();
            context.Pump();
            Send(behaviours, "LateUpdate");
            RunLoads();
            Input.EndFrame();
            InputAction.EndFrameAll();
            RunDestroys();

            TimeSpan elapsed = TimeSpan.FromTicks((clock.ElapsedTicks - frameStart) * TimeSpan.TicksPerSecond / Stopwatch.Frequency);
            if (RealTime && elapsed.TotalSeconds < deltaTime)
            {
                Thread.Sleep(TimeSpan.FromSeconds(deltaTime) - elapsed);
            }
        }

        /// <summary>Destroys everything and clears the state of every part of the stand-in.</summary>
        public static void Reset()
        {
            foreach (GameObject go in allObjects.Where(go => go.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }

            allObjects.Clear();
            scenes.Clear();
            loads.Clear();
            destroys.Clear();
            invokes.Clear();
            context.Clear();
            Exceptions.Clear();
            ActiveScene = null;
            loadingScene = null;
            fixedTime = 0;
            foreach (MethodInfo reset in typeof(EngineHost).Assembly.GetTypes()
                .Select(t => t.GetMethod("ResetState", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, Type.EmptyTypes))
                .Where(m => m != null))
            {
                reset.Invoke(null, null);
            }
        }

        internal static void ReportException(Exception exception)
        {
            Exceptions.Add(exception);
            Debug.LogException(exception);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            // Unity guarantees no order among scripts of equal execution order, but this stub
            // fixes one by creation order, so every run sends messages in the same sequence.
            return Live<MonoBehaviour>().OrderBy(b => b.ExecutionOrder).ThenBy(b => b.creationIndex).ToList();
        }

        private static void Send(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.enableCalled && behaviour.started && !behaviour.destroyed)
                {
                    behaviour.CallMessage(message, null);
                }
            }
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                behaviour.RefreshState();
            }
        }

        internal static void QueueLoad(AsyncOperation operation) => loads.Add(operation);

        private static void RunLoads()
        {
            foreach (AsyncOperation operation in loads.ToList())
            {
                if (!operation.immediate && operation.progress < 0.9f)
                {
                    // Unlike a real load, progress moves a fixed 0.3 a frame: 0.3, 0.6, then 0.9
                    // over three frames, so an allowed scene activates no sooner than on the
                    // fourth frame's pass.
                    operation.progress = Mathf.Min(0.9f, operation.progress + 0.3f);
                    continue;
                }

                if (operation.immediate || operation.allowSceneActivation)
                {
                    loads.Remove(operation);
                    Load(operation.buildIndex, operation.mode);
                    operation.progress = 1f;
                    operation.isDone = true;
                }
            }
        }

        private static void Load(int buildIndex, LoadSceneMode mode)
        {
            (string name, Action build) = scenes[buildIndex];
            Scene oldScene = ActiveScene?.handle ?? default;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in allObjects.Where(go => go.transform.parent == null && go.IsLive && go.Scene != DontDestroyScene).ToList())
                {
                    DestroyNow(go);
                }
            }

            SceneRecord scene = new SceneRecord(buildIndex, name);
            loadingScene = scene;
            try
            {
                build();
            }
            finally
            {
                loadingScene = null;
            }

            if (mode == LoadSceneMode.Single || ActiveScene == null)
            {
                ActiveScene = scene;
                SceneManager.RaiseActiveChanged(oldScene, scene.handle);
            }

            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.gameObject.Scene == scene))
            {
                behaviour.RefreshState();
            }

            SceneManager.RaiseLoaded(scene.handle, mode);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroys.Add((target, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach ((Object target, float time) entry in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(entry);
                DestroyNow(entry.target);
            }
        }

        private static void DestroyNow(Object target)
        {
            if (target is null || target.destroyed)
            {
                return;
            }

            switch (target)
            {
                case GameObject go:
                    foreach (MonoBehaviour behaviour in go.GetComponentsInChildren<MonoBehaviour>(true))
                    {
                        behaviour.OnDestroyed();
                    }

                    foreach (Transform child in go.GetComponentsInChildren<Transform>(true))
                    {
                        child.gameObject.destroyed = true;
                        child.gameObject.components.ForEach(c => c.destroyed = true);
                        allObjects.Remove(child.gameObject);
                    }

                    go.transform.Detach();
                    break;
                case Component component:
                    (component as MonoBehaviour)?.OnDestroyed();
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                    break;
                default:
                    target.destroyed = true;
                    break;
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeatRate)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + delay, repeatRate = repeatRate });
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.Where(i => i.time <= Time.time).ToList())
            {
                if (entry.target == null || entry.repeatRate <= 0)
                {
                    invokes.Remove(entry);
                }
                else
                {
                    entry.time += entry.repeatRate;
                }

                if (entry.target != null)
                {
                    entry.target.CallMessage(entry.method, null);
                }
            }
        }

        private class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeatRate;
        }
    }
}
