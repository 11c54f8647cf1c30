using System;

namespace Tween
{
    /// <summary>
    /// Tween that progresses incrementally from 0 to 1.
    /// </summary>
    abstract public partial class TweenInterval : TweenFiniteTime
    {
        /// <summary>
        /// Indirectly called via Step. 
        /// Does the actual update of tween by progressing it manually by a certain progress factor.
        /// </summary>
        /// <param name="f">Progress factor, floating point value between 0 and 1.</param>
        protected internal abstract override void Update(float f);
    }
}
