using UnityEngine;

namespace Hive.Singletons
{
    /// <summary>
    /// Uses a T already in the scene, or else creates one on a new object that is kept across scene
    /// loads and receives Init(root).
    /// </summary>
    public abstract class UnitySingleton<T> : UnitySingletonImpl
        where T : UnitySingletonImpl
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        var root = new GameObject("(singleton) " + typeof(T));
                        _instance = root.AddComponent<T>();
                        root.SendMessage("Init", root, SendMessageOptions.DontRequireReceiver);
                        DontDestroyOnLoad(root);
                    }
                }
                return _instance;
            }
        }
    }
}
