using UnityEngine;
using JetBrains.Annotations;

namespace Hive.Singletons {
    /// <summary>
    /// Base class for singleton of unity based game engine
    /// </summary>
    public abstract class UnitySingletonImpl : MonoBehaviour
    {
        /// <summary>
        /// Receives the root GameObject through SendMessage("Init") when the singleton is created
        /// from a prefab.
        /// </summary>
        protected virtual void Init(GameObject root) {
        }
    }
}
