using UnityEngine;

namespace Tween
{
    /** Base class for TweenFiniteTime tweens whose properties are interpolated during a time interval */
    public abstract partial class TweenInterval : TweenFiniteTime
    {
        protected float _elapsed;
        protected bool _firstTick;

        /** Constructor. Derived classes should call this first with duration */
        protected TweenInterval(float duration)
        {
            // A duration of zero or less becomes float.Epsilon, so the tween finishes on its
            // second step and ratio calculations stay finite.
            _duration = duration;
            if (_duration <= 0f) _duration = float.Epsilon; // prevent division by 0
            _elapsed = 0f;
            _firstTick = true;
        }

        /** Returns the elapsed time */
        public float Elapsed { get { return _elapsed; } }

        /** Returns true if the elapsed time surpassed the duration */
        public override bool Done { get { return _elapsed >= _duration; } }

        /** Called internally. You shouldn't need to call this method. */
        internal override void Step(float dt)
        {
            // The first step after a start reports progress 0 and ignores dt, so the start values
            // are applied before any time passes.
            if (_firstTick)
            {
                _firstTick = false;
                _elapsed = 0f;
            }
            else _elapsed += dt;

            // Progress is clamped to 1, so an overshooting dt never moves the target past its end
            // value.
            Update((_duration != 0) ? Mathf.Min(1, _elapsed / _duration) : 1);
        }

        /** Called internally. You shouldn't need to call this method */
        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            // Resetting here lets the same instance run again from progress 0.
            _firstTick = true;
            _elapsed = 0f;
        }
    }
}
