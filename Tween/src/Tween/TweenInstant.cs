namespace Tween
{
    /// <summary>
    /// A tween with a duration of 0. 
    /// An immediate update from t=0 to t=1.
    /// </summary>
    public abstract class TweenInstant : TweenFiniteTime
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        protected TweenInstant()
            : base()
        {
            _duration = 0;
        }

        internal override void Step(float dt)
        {
            // Always passes 1 and ignores dt, so the tween completes on its first step.
            Update(1);
        }
    }
}
