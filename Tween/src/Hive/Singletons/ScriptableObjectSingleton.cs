using Hive.Helpers;
using UnityEngine;

namespace Hive.Singletons
{
    /// <summary>
    /// 
    /// Usage:
    /// [CreateAssetMenu(fileName = "IapSettings", menuName = "HiveFoundation/IAP/IapSettings", order = 1)]
    /// class IapSettings : ScriptableObjectSingleton<IapSettings, SettingsPath>
    /// 
    /// But remember that in this case string has to be constant! It cannot be saved to class variable in Init method
    /// </summary>
    public abstract class ScriptableObjectSingleton<TSettings, TSettingsPath> : ScriptableObject
        where TSettings : ScriptableObject
        where TSettingsPath : IScriptableObjectPath, new()
    {
        /// <summary>
        /// Set when the live instance is destroyed. From then on Instance returns null and never
        /// reloads.
        /// </summary>
        private static bool applicationIsQuitting = false;

        private static TSettings _instance;

        /// <summary>
        /// Use this getter instead of _instance (as the sinle submit will create new instance of _instance)
        /// </summary>
        public static TSettings Instance
        {
            get
            {
                if (applicationIsQuitting)
                {
                    UnityEngine.Debug.Log("Instance '" + typeof(TSettings) + "' " +
                        "already destroyed on application quit." +
                        " Won't create again - returning null.");
                    return null;
                }

                if (_instance == null)
                {
                    // A new path object is built on each first load, and its values are read only
                    // then.
                    var path = new TSettingsPath();

                    var folder = path.GetFolder();
                    // Empty values are only logged; loading still goes ahead with them.
                    if (string.IsNullOrEmpty(folder))
                        Debug.LogError("path is null or empty");

                    var fileName = path.GetObjectName();
                    if (string.IsNullOrEmpty(fileName))
                        Debug.LogError("file name is null or empty");

                    // Init runs once per load, before the instance is first returned.
                    _instance = ScriptableObjectHelper.LoadOrCreate<TSettings>(folder, fileName);
                    ((_instance as ScriptableObjectSingleton<TSettings,TSettingsPath>)).Init();
                    return _instance;
                }
                return _instance;
            }
        }

        protected virtual void Init()
        {
        }

        private void OnDestroy()
        {
            // Only destroying the live singleton blocks reloading; destroying other copies does
            // not.
            if (ReferenceEquals(this, Instance))
            {
                applicationIsQuitting = true;
            }
        }
    }
}
