using JetBrains.Annotations;

using UnityEngine;

namespace Hive.Singletons {
    /// <summary>
    ///     General implementation of singleton
    /// </summary>
    /// 
    /// <typeparam name="T">
    ///     Class which singleton does need to be created for
    /// </typeparam>
    [UsedImplicitly]
    public class Singleton<T> {
    }
}
