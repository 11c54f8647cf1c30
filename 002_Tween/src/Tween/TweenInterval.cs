using System;

namespace Tween
{
    /// <summary>
    /// Tween that progresses incrementally from 0 to 1.
    /// </summary>
    abstract public class TweenInterval : TweenFiniteTime
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="duration">How long the tween lasts.</param>
        protected TweenInterval(float duration)
        {
            _duration = duration;
        }

        /// <summary>
        /// Indirectly called via Step. 
        /// Does the actual update of tween by progressing it manually by a certain progress factor.
        /// </summary>
        /// <param name="f">Progress factor, floating point value between 0 and 1.</param>
        protected internal abstract override void Update(float f);

        /// <summary>
        /// dt is divided but not accumulated or clamped: a 0.5 s tween stepped with dt 0.1 receives
        /// 0.2.
        /// </summary>
        internal override void Step(float dt)
        {
            // If we have 0 duration, we're immediately done
            // Otherwise Update from t=0 to t=1 over our duration.
            Update(_duration == 0 ? 1 : dt / _duration);
        }
    }
}
