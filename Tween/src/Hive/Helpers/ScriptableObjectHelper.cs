using UnityEngine;

namespace Hive.Helpers
{
    public static class ScriptableObjectHelper
    {
        /// <summary>
        /// Loads the asset from Resources (the folder's part below "Resources/"), or creates a new
        /// instance with default values when there is none.
        /// </summary>
        public static T LoadOrCreate<T>(string folder, string fileName) where T : ScriptableObject
        {
            var path = string.IsNullOrEmpty(folder) ? fileName : folder.TrimEnd('/') + "/" + fileName;
            int resources = path.IndexOf("Resources/");
            if (resources >= 0) path = path.Substring(resources + "Resources/".Length);
            var asset = Resources.Load<T>(path);
            return asset != null ? asset : ScriptableObject.CreateInstance<T>();
        }
    }
}
