/*
 * Smooths frame time for the tween code by averaging Time.deltaTime over a ring buffer of recent
 * frames. The buffer has one slot per target frame, or 60 slots when no target frame rate is set.
 * Init sizes the buffer and Update fills one slot per frame. Until the buffer has been filled
 * once, DeltaTime falls back to the raw Time.deltaTime. ModifiableTimeManager scales these values.
 */
using UnityEngine;

namespace Hive.TimeUtils
{
    using Singletons;

    /// <summary>
    /// Provides functionality for time management. 
    /// How much time passed since previous frame/fixed-update.
    /// </summary>
    public class BaseTimeManager : UnitySingleton<BaseTimeManager>, ITimeManager
    {
        /// <summary>
        /// Stays null through the warm-up, which makes DeltaTime return the raw frame time.
        /// </summary>
        private float? _avgFrameTime;

        private int _counter;
        private int _initializationCounter;
        /// <summary>
        /// Empty until Init runs, so Update returns early and no average is formed before then.
        /// </summary>
        private float[] _lastFrameTimes = new float[] { };

        #region Static fields

        /// <summary>
        /// Gets the delta time.
        /// </summary>
        public static float DeltaTime
        {
            get
            {
                var avgFrameTime = BaseTimeManager.Instance._avgFrameTime;
                return avgFrameTime.HasValue ? avgFrameTime.Value : (Time.deltaTime);
            }
        }

        /// <summary>
        /// Gets the fixed-update delta time.
        /// </summary>
        public static float FixedDeltaTime
        {
            get { return Time.fixedDeltaTime; }
        }

        #endregion

        #region ITimeManager Implementation

        public float GetDeltaTime()
        {
            return DeltaTime;
        }
        public float GetFixedDeltaTime()
        {
            return FixedDeltaTime;
        }

        #endregion

        protected override void Init(GameObject root)
        {
            // Example: a targetFrameRate of -1 gives 60 slots. The direct Update call records the
            // current frame at once.
            _lastFrameTimes = new float[Application.targetFrameRate > 0 ? Application.targetFrameRate : 60];
            Update();
        }

        private void Update()
        {
            if (_lastFrameTimes.Length < 1)
            {
                return;
            }

            _counter++;
            // The counter is incremented before it wraps, so the first write goes to slot 1 and
            // slot 0 is filled last; with 60 slots the order is 1 to 59, then 0.
            _counter = _counter % _lastFrameTimes.Length;
            _lastFrameTimes[_counter] = Time.deltaTime;

            var average = 0f;
            for (var i = 0; i < _lastFrameTimes.Length; ++i)
            {
                average += _lastFrameTimes[i];
            }

            // The first Length calls only count. The next call is the first to publish the sum
            // divided by Length. Example with 60 slots: calls 1 to 60 fill the buffer, and call 61
            // sets the first average over the last 60 frame times.
            if (_initializationCounter < _lastFrameTimes.Length)
            {
                _initializationCounter++;
            }
            else
            {
                _avgFrameTime = average / _lastFrameTimes.Length;
            }
        }
    }
}
