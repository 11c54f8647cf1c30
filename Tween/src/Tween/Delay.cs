using UnityEngine;

namespace Tween
{
    /** Implements Tween on interval of time */
    public class Delay : TweenInterval
    {
        /// <summary>
        /// A tween that changes nothing; it only takes up its duration, for example in a sequence.
        /// </summary>
        public Delay(float duration)
            : base(duration) { }

        /// <summary>
        /// Intentionally empty: only the elapsed time matters.
        /// </summary>
        protected internal override void Update(float f) { }
    }
}
