// Stand-in for the Unity player loop, for hosts and tests: frames (Start, Update, coroutines,
// deferred Destroy), application pause and quit, the phone's back key and network, scene unloads,
// and Reset to start over. Settings come from environment variables (see the README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<(Object target, float time)> _destroyQueue = new List<(Object, float)>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysPressed = new HashSet<KeyCode>();

        /// <summary>Seconds of game time that one frame takes.</summary>
        public static float FrameTime = 1f / 60f;

        public static bool Paused { get; private set; }

        public static bool Quitting { get; private set; }

        /// <summary>Where Application.persistentDataPath points (setting PERSISTENT_DATA_PATH).</summary>
        public static string PersistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.CurrentDirectory, "data");

        /// <summary>The game's Resources folder (setting RESOURCES_PATH).</summary>
        public static string ResourcesPath = Environment.GetEnvironmentVariable("RESOURCES_PATH")
            ?? Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The screen in pixels (settings SCREEN_WIDTH and SCREEN_HEIGHT).</summary>
        public static int ScreenWidth = IntSetting("SCREEN_WIDTH", 720);
        public static int ScreenHeight = IntSetting("SCREEN_HEIGHT", 1280);

        /// <summary>When false, Debug output is not printed (it is still reported to listeners).</summary>
        public static bool PrintLog = true;

        internal static IEnumerable<GameObject> SceneObjects { get { return _objects.Where(o => !o._destroyed).ToArray(); } }

        /// <summary>Every root object of the scene that is still alive, in creation order.</summary>
        public static GameObject[] RootObjects { get { return _objects.Where(o => !o._destroyed && o.transform.parent == null).ToArray(); } }

        internal static void Register(GameObject go) { _objects.Add(go); }

        /// <summary>Runs one frame of dt seconds (FrameTime by default). Does nothing while paused.</summary>
        public static void Frame(float dt = -1f)
        {
            if (Paused || Quitting) return;
            Time.deltaTime = dt < 0 ? FrameTime : dt;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            _keysDown.Clear();
            _keysDown.UnionWith(_keysPressed);
            _keysPressed.Clear();

            foreach (var behaviour in Behaviours().Where(b => !b._started).ToArray())
            {
                if (!IsRunning(behaviour) || behaviour._started) continue;
                behaviour._started = true;
                Messages.Send(behaviour, "Start");
            }
            foreach (var behaviour in Behaviours().Where(b => b._started).ToArray())
            {
                if (IsRunning(behaviour)) Messages.Send(behaviour, "Update");
            }
            foreach (var coroutine in _coroutines.ToArray())
            {
                if (!IsRunning(coroutine.Owner, false)) { _coroutines.Remove(coroutine); continue; }
                if (coroutine.ResumeAt > Time.time || (coroutine.Waiting != null && !coroutine.Waiting.Finished)) continue;
                Advance(coroutine);
            }
            foreach (var item in _destroyQueue.Where(d => d.time <= Time.time).ToArray())
            {
                _destroyQueue.Remove(item);
                DestroyNow(item.target);
            }
        }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void Run(float seconds)
        {
            for (float passed = 0; passed < seconds - 1e-4f && !Paused && !Quitting; passed += FrameTime) Frame();
        }

        /// <summary>The phone's back key: Input.GetKeyDown reports it during the next frame.</summary>
        public static void PressKey(KeyCode key) { _keysPressed.Add(key); }

        public static void SetInternetReachability(NetworkReachability reachability) { Application.internetReachability = reachability; }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause.</summary>
        public static void Pause(bool paused)
        {
            if (Paused == paused) return;
            Paused = paused;
            foreach (var behaviour in Behaviours().ToArray())
            {
                if (IsRunning(behaviour)) Messages.Send(behaviour, "OnApplicationPause", paused);
            }
        }

        public static void Quit()
        {
            if (Quitting) return;
            foreach (var behaviour in Behaviours().ToArray()) Messages.Send(behaviour, "OnApplicationQuit");
            Quitting = true;
        }

        /// <summary>Destroys every object and starts the engine afresh (time, input, network, pause).</summary>
        public static void Reset()
        {
            // OnDestroy may make new objects (singletons asked for on the way out): they go too.
            for (int pass = 0; pass < 10 && RootObjects.Length > 0; pass++)
            {
                foreach (var go in RootObjects) DestroyNow(go);
            }
            _objects.Clear();
            _destroyQueue.Clear();
            _coroutines.Clear();
            _keysDown.Clear();
            _keysPressed.Clear();
            Resources.Clear();
            Paused = false;
            Quitting = false;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.targetFrameRate = -1;
        }

        /// <summary>Unloads the current scene: every root object not kept with DontDestroyOnLoad
        /// goes at the end of the frame.</summary>
        internal static void UnloadScene()
        {
            foreach (var go in RootObjects.Where(o => !o._dontDestroyOnLoad)) ScheduleDestroy(go, 0);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (ReferenceEquals(target, null) || target._destroyed) return;
            _destroyQueue.Add((target, Time.time + Math.Max(0, delay)));
        }

        internal static void DestroyNow(Object target)
        {
            if (ReferenceEquals(target, null) || target._destroyed) return;
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var behaviour in go._components.OfType<MonoBehaviour>().ToArray()) DestroyComponent(behaviour);
                go.transform.SetParent(null, false);
                go.transform._destroyed = true;
                go._destroyed = true;
                _objects.Remove(go);
            }
            else if (target is Component component && !(target is Transform))
            {
                DestroyComponent(component);
            }
            else
            {
                target._destroyed = true;
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component._destroyed) return;
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && behaviour._awoken) Messages.Send(behaviour, "OnDestroy");
            component._destroyed = true;
            component.gameObject._components.Remove(component);
            if (behaviour != null) StopCoroutines(behaviour);
        }

        /// <summary>Awake on components of an object (and its children) that became active.</summary>
        internal static void Activated(GameObject go)
        {
            foreach (var component in go._components.ToArray()) Awaken(component);
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeInHierarchy) Activated(child.gameObject);
            }
        }

        internal static void Awaken(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null || behaviour._awoken || behaviour._destroyed) return;
            behaviour._awoken = true;
            Messages.Send(behaviour, "Awake");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            _coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in _coroutines.Where(c => c.Owner == (object)owner).ToArray())
            {
                _coroutines.Remove(coroutine);
                coroutine.Finished = true;
            }
        }

        private static void Advance(Coroutine coroutine)
        {
            coroutine.Waiting = null;
            bool more;
            try
            {
                more = coroutine.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutine.Finished = true;
                _coroutines.Remove(coroutine);
                return;
            }
            var current = coroutine.Routine.Current;
            if (current is WaitForSeconds wait) coroutine.ResumeAt = Time.time + wait.Seconds;
            else if (current is Coroutine inner) coroutine.Waiting = inner;
            else if (current is IEnumerator nested) coroutine.Waiting = StartCoroutine(coroutine.Owner, nested);
            else coroutine.ResumeAt = Time.time + 1e-6f;
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return _objects.ToArray().SelectMany(o => o._components.OfType<MonoBehaviour>());
        }

        private static bool IsRunning(MonoBehaviour behaviour, bool needsEnabled = true)
        {
            return !behaviour._destroyed && behaviour._awoken && behaviour.gameObject.activeInHierarchy && (!needsEnabled || behaviour.enabled);
        }

        private static int IntSetting(string name, int fallback)
        {
            int value;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out value) ? value : fallback;
        }
    }
}
