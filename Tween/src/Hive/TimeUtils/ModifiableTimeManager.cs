using UnityEngine;

namespace Hive.TimeUtils
{
    using Singletons;

    /// <summary>
    /// Extends BaseTimeManager with time modifier.
    /// </summary>
    public class ModifiableTimeManager : ITimeManager
    {
        /// <summary>
        /// The time modifier. 
        /// Allows to speed up or slow down the time in the scope of manager. 
        /// deltaTime and fixedDeltaTime will be the subject of modifier.
        /// </summary>
        public float TimeModifier = 1.0f;

        public float GetDeltaTime()
        {
            // Scales the smoothed frame time: TimeModifier 0.5 with an average of 0.02 s gives
            // 0.01 s. Zero freezes time, and negative values give negative deltas.
            return BaseTimeManager.DeltaTime * TimeModifier;
        }

        public float GetFixedDeltaTime()
        {
            return BaseTimeManager.FixedDeltaTime * TimeModifier;
        }
    }
}
