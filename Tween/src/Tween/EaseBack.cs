using UnityEngine;

namespace Tween
{
    /// <summary>
    /// Ease Back In action base on a TweenInterval object.
    /// </summary>
    public class EaseBackIn : TweenEase
    {
        private float _overshoot;
        /// <summary>
        /// Goes below zero before rising: f = 0.5 gives about -0.088, and f = 1 gives 1.
        /// </summary>
        public EaseBackIn(TweenInterval tween, float overshoot = 1.70158f)
            : base(tween)
        {
            _overshoot = overshoot;
        }

        protected internal override void Update(float f)
        {
            _tween.Update(f * f * ((_overshoot + 1) * f - _overshoot));
        }
    }

    /// <summary>
    /// Ease Back Out action base on a TweenInterval object.
    /// </summary>
    public class EaseBackOut : TweenEase
    {
        private float _overshoot;

        public EaseBackOut(TweenInterval tween, float overshoot = 1.70158f)
            : base(tween)
        {
            _overshoot = overshoot;
        }

        protected internal override void Update(float f)
        {
            // Shifts f into [-1,0] to mirror EaseBackIn: f = 0.5 gives about 1.088, overshooting
            // before settling at 1.
            f = f - 1;
            _tween.Update(f * f * ((_overshoot + 1) * f + _overshoot) + 1);
        }
    }

    /// <summary>
    /// Ease Back InOut action base on a TweenInterval object.
    /// </summary>
    public class EaseBackInOut : TweenEase
    {
        private float _overshoot;

        public EaseBackInOut(TweenInterval tween, float overshoot = 1.70158f * 1.525f)
            : base(tween)
        {
            _overshoot = overshoot;
        }

        protected internal override void Update(float f)
        {
            // Each half runs the back curve over half the range, scaled by 1/2. The two halves
            // meet at 0.5 when f is 0.5.
            f *= 2;
            if (f < 1f)
            {
                _tween.Update(f * f * ((_overshoot + 1) * f - _overshoot) / 2);
            }
            else
            {
                f -= 2;
                _tween.Update(f * f * ((_overshoot + 1) * f + _overshoot) / 2 + 1);
            }
        }
    }
}
