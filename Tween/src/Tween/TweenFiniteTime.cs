namespace Tween
{
    /// <summary>
    /// A base tween which has a duration.
    /// </summary>
    public abstract class TweenFiniteTime : BaseTween
    {
        /// <summary>
        /// How long the tween lasts.
        /// </summary>
        protected float _duration;
        /// <summary>
        /// How long does the tween go on for.
        /// </summary>
        public virtual float Duration
        {
            // Zero means the tween completes in a single step.
            get { return _duration; }
        }
    }
}
