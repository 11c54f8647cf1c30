// Stand-in for the rest of the Unity engine API the game calls: Application, Time, Debug, Input,
// Resources (read from the game's Resources folder; missing art and prefabs come back as blank
// placeholders), scenes, coroutines' yield instructions, attributes, renderers, colliders,
// textures, audio clips, animation curves, Android calls and Analytics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum Space { World, Self }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum TextureFormat { ARGB32 = 5 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every Debug message, as in Unity; tests and hosts listen here.</summary>
        public static event LogCallback logMessageReceived;

        public static int targetFrameRate { get; set; } = -1;

        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath { get { Directory.CreateDirectory(EngineLoop.PersistentDataPath); return EngineLoop.PersistentDataPath; } }

        /// <summary>The bundle identifier (setting APPLICATION_IDENTIFIER).</summary>
        public static string identifier { get { return Environment.GetEnvironmentVariable("APPLICATION_IDENTIFIER") ?? "com.studio.game"; } }

        /// <summary>
        /// This only logs the address, while Unity opens it in the device's browser or in the app
        /// that handles it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }


        internal static void Report(string message, LogType type)
        {
            var handler = logMessageReceived;
            // The stack trace argument is always an empty string here; Unity fills it with the
            // trace captured for the message, as far as its stack trace logging settings allow.
            if (handler != null) handler(message, string.Empty, type);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }

        private static void Write(object message, LogType type)
        {
            var text = message == null ? "Null" : message.ToString();
            if (EngineLoop.PrintLog) Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Report(text, type);
        }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }

        public static bool GetKeyDown(KeyCode key) { return EngineLoop._keysDown.Contains(key); }
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes) { this.bytes = bytes; }

        public byte[] bytes { get; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// A file under the Resources folder (any extension) is a TextAsset. A GameObject or
        /// Component prefab, and other art, come back as a blank placeholder; a ScriptableObject
        /// asset that is not there is null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            Object asset;
            if (_loaded.TryGetValue((path, type), out asset)) return asset;
            var file = FindFile(path);
            var name = Path.GetFileName(path);
            // Unlike Unity, which returns null when nothing exists at the path, a missing
            // GameObject, Component or other asset type comes back here as a new blank
            // placeholder; only ScriptableObject and TextAsset requests give null.
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                asset = new TextAsset(File.ReadAllBytes(file)) { name = name };
            else if (type == typeof(GameObject) || type == typeof(Object))
                asset = new GameObject(name, true);
            else if (typeof(Component).IsAssignableFrom(type))
                asset = Prefabs.Attach(new GameObject(name, true), type);
            else if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(TextAsset))
                asset = null;
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            _loaded[(path, type)] = asset;
            return asset;
        }

        internal static void Clear() { _loaded.Clear(); }

        private static string FindFile(string path)
        {
            var full = Path.Combine(EngineLoop.ResourcesPath, path);
            var folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder)) return null;
            return Directory.GetFiles(folder, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal float ResumeAt;
        internal Coroutine Waiting;
        internal bool Finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { Owner = owner; Routine = routine; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type1;

        public RequireComponent(Type requiredComponent) { m_Type1 = requiredComponent; }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 offset { get; set; }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: prints what it would play, unless muted.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying && !mute) Debug.Log("Music: " + clip.name);
        }

        public void PlayOneShot(AudioClip sound)
        {
            if (sound != null && !mute) Debug.Log("Sound: " + sound.name);
        }
    }

    public class Texture2D : Object
    {
        private readonly Color[] _pixels;

        /// <summary>
        /// The format and mipChain arguments are ignored here, while Unity uses them to choose the
        /// pixel layout and to allocate mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        /// <summary>Coordinates wrap around, so writing outside the texture stays inside it.</summary>
        public void SetPixel(int x, int y, Color color) { _pixels[Index(x, y)] = color; }

        /// <summary>
        /// The empty body uploads nothing, whereas Unity's Apply sends the set pixels to the GPU.
        /// </summary>
        public void Apply(bool updateMipmaps) { }

        private int Index(int x, int y) { return ((y % height + height) % height) * width + (x % width + width) % width; }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // Equal start and end times make the slope infinite or NaN here, while Unity returns a
            // curve with a single key in that case.
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, slope), new Keyframe(timeEnd, valueEnd, slope, 0));
        }

        /// <summary>Hermite interpolation between the keys, clamped to the first and last key.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            if (time >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            int i = 0;
            while (keys[i + 1].time < time) i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float span = b.time - a.time, t = (time - a.time) / span, t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * span
                 + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * span;
        }
    }

    public class AndroidJavaClass
    {
        private readonly string _className;

        public AndroidJavaClass(string className) { _className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            // This only logs the class, method and arguments, while Unity invokes the static Java
            // method through JNI.
            Debug.Log("AndroidJavaClass " + _className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Unloads the current scene's objects (not those kept with DontDestroyOnLoad) at
        /// the end of the frame; scenes are not files here, the caller builds the new one.</summary>
        public static void LoadScene(string sceneName)
        {
            EngineLoop.UnloadScene();
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>Printed, as the device would send it.</summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? string.Empty : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics " + customEventName + " {" + data + "}");
            return AnalyticsResult.Ok;
        }
    }
}
