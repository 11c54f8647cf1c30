// Stand-in for Unity's object model: Object (with Unity's "destroyed equals null" rule),
// GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Equals compares references only, so a destroyed object never Equals null here, while Unity's
    /// Equals treats a destroyed object as equal to null; only the == and bool operators apply that
    /// rule in this stub.
    /// </summary>
    public class Object
    {
        internal bool _destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

        /// <summary>Destroys at the end of the current frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0f) { EngineLoop.ScheduleDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity accepts only root GameObjects and warns for any other, but this stub marks the
            // root of whatever object it is given.
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject._dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Prefabs.Clone(go);
            if (original is Component c)
            {
                var clone = Prefabs.Clone(c.gameObject);
                return clone.GetComponent(c.GetType());
            }
            // Unity can clone any Object, ScriptableObjects included, but this stub throws for
            // anything that is not a GameObject or Component.
            throw new ArgumentException("Only GameObjects and Components can be instantiated here");
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        /// <summary>Active scene objects only, as in Unity.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineLoop.SceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go._components.Where(type.IsInstanceOfType));
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active = true;
        internal bool _dontDestroyOnLoad;
        /// <summary>Prefab assets (Resources placeholders) are not part of the scene.</summary>
        internal bool _asset;


        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            _asset = asset;
            transform = new Transform();
            transform.gameObject = this;
            _components.Add(transform);
            if (!asset) EngineLoop.Register(this);
        }

        public Transform transform { get; }

        public int layer { get; set; }

        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get { return _active && !_asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only activation is reported to EngineLoop: deactivating sends no OnDisable here,
            // unlike Unity.
            if (_active == value) return;
            bool wasActive = activeInHierarchy;
            _active = value;
            if (!wasActive && activeInHierarchy) EngineLoop.Activated(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = Prefabs.Attach(this, type);
            if (activeInHierarchy) EngineLoop.Awaken(component);
            return component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return _components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed); }

        public T[] GetComponents<T>() { return _components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var behaviour in _components.OfType<MonoBehaviour>().ToArray())
                received |= Messages.Send(behaviour, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag in this stub: unlike Unity, toggling it sends no OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this); }

    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            // Unity calls Awake and OnEnable on a new ScriptableObject and leaves its name empty;
            // this stub sends no messages and names the object after its type.
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = type.Name;
            return instance;
        }
    }

    /// <summary>
    /// Finds and calls Unity's message methods (Awake, Start, Update, OnDestroy, ...) by name,
    /// private ones included, as the engine does.
    /// </summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo method;
            if (_cache.TryGetValue((type, name), out method)) return method;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod);
            }
            _cache[(type, name)] = method;
            return method;
        }

        /// <summary>Calls the message if the behaviour has it; an exception is logged, as Unity does.</summary>
        internal static bool Send(MonoBehaviour behaviour, string name, object value = null)
        {
            var method = Find(behaviour.GetType(), name);
            if (method == null) return false;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
