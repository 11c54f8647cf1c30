/*
 * Base class for easings. It wraps another interval, copies that interval's duration, and forwards
 * Start and Stop so the inner tween is bound to the same target. Subclasses only reshape the
 * progress value they pass to _tween.Update.
 */
namespace Tween
{
    public abstract class TweenEase : TweenInterval
    {
        protected TweenInterval _tween;

        /// <summary>
        /// A null tween throws NullReferenceException here, when its Duration is read.
        /// </summary>
        protected TweenEase(TweenInterval tween) : base(tween.Duration)
        {
            _tween = tween;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            _tween.Start(target);
        }

        protected internal override void Stop()
        {
            // The inner tween is stopped first, the reverse of the order used in Start.
            _tween.Stop();
            base.Stop();
        }
    }
}
