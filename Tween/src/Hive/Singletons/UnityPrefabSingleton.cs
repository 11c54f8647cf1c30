/*
 * Gives a MonoBehaviour subclass T one shared instance, either found in the loaded scenes or
 * created from a prefab in Resources at the path that P returns. Instance searches the scene under
 * a static lock. When nothing is found it instantiates the prefab, sends it the "Init" message,
 * marks it DontDestroyOnLoad and caches the component. Once an object of this generic type is
 * destroyed, a static flag makes Instance return null from then on.
 */
using System;
using UnityEngine;

namespace Hive.Singletons
{
    /// <summary>
    /// The singleton constructs a new P with new() each time it has to load the prefab, and asks it
    /// for this path.
    /// </summary>
    public interface IPrefabPath
    {
        string GetPrefabPath();
    }

    public abstract class UnityPrefabSingleton<T, P> : UnitySingletonImpl
        where T : UnitySingletonImpl
        where P : IPrefabPath, new()
    {
        /// <summary>
        /// Static fields belong to each closed generic type, so every T and P pair has its own
        /// lock, cached instance and quit flag.
        /// </summary>
        private static object _lock = new object();

        private static T _instance;

        /// <summary>
        /// Set by OnDestroy and never cleared here, so after a singleton object is destroyed each
        /// later Instance read logs and returns null.
        /// </summary>
        private static bool applicationIsQuitting = false;

        public static T Instance
        {
            get
            {
                if (applicationIsQuitting)
                {
                    UnityEngine.Debug.Log("Instance '" + typeof(T) + "' " +
                        "already destroyed on application quit." +
                        " Won't create again - returning null.");
                    return null;
                }

                // The lock keeps two threads from both seeing _instance as null and creating two
                // copies.
                lock (_lock)
                {
                    if (null == _instance)
                    {
                        _instance = (T)FindObjectOfType(typeof(T));

                        // When the scene holds more than one T, the first one found is cached and
                        // returned with only a log; the extra copies stay in the scene.
                        if (FindObjectsOfType(typeof(T)).Length > 1)
                        {
                            Debug.Log("Something went really wrong - there should never be more than 1 singleton! " +
                                "Reopenning the scene might fix it.");
                            return _instance;
                        }

                        if (null == _instance)
                        {
                            var prefabPathDto = new P();
                            var prefabPath = prefabPathDto.GetPrefabPath();

                            // A null path is only logged, and Resources.Load is still called with
                            // it.
                            if (prefabPath == null)
                            {
                                Debug.LogError("prefabPath is null");
                            }

                            // The cast requires the asset to be a GameObject; a missing asset is
                            // logged and the null is still passed to Instantiate.
                            GameObject singleton = (GameObject)Resources.Load(prefabPath);
                            if (singleton == null)
                            {
                                Debug.LogError("Error! Resource not found by path: '" + prefabPath + "'");
                            }

                            singleton = UnityEngine.Object.Instantiate(singleton);
                            if (singleton == null)
                            {
                                Debug.LogError("Prefab with path: '" + prefabPath + "' does not exist!");
                            }
                            _instance = singleton.GetComponent<T>();
                            singleton.name = "(singleton_p) " + typeof(T).ToString();
                            // Sends Init to every component on the new object with the GameObject
                            // as argument, matching UnitySingletonImpl.Init(GameObject);
                            // DontRequireReceiver avoids an error when no component defines it.
                            singleton.SendMessage("Init", singleton,SendMessageOptions.DontRequireReceiver);

                            // Only the prefab-created object survives scene loads this way; a T
                            // found already in the scene does not get this call.
                            DontDestroyOnLoad(singleton);

                            Debug.Log("An _instance of " + typeof(T) +
                                      " is needed in the scene, so '" + singleton +
                                      "' was created with DontDestroyOnLoad.");
                        }
                        else
                        {
                            Debug.Log("Using _instance already created: " +
                                _instance.gameObject.name);
                        }
                    }

                    return _instance;
                }
            }
        }

        #region implementation of MonoBehaviour

        /// <summary>
        /// Runs for any destroyed object of this type, including a duplicate, and blocks Instance
        /// for the rest of the run.
        /// </summary>
        private void OnDestroy()
        {
            applicationIsQuitting = true;
        }
        #endregion
    }
}
