/*
 * Exponential easings pass progress through powers of 2 before updating the wrapped interval. In
 * follows 2^(10(f-1)), Out mirrors it as 1 - 2^(-10f), and InOut joins the two shapes at 0.5.
 */
using UnityEngine;

namespace Tween
{
    public class EaseExponentialIn : TweenEase
    {
        public EaseExponentialIn(TweenInterval tween)
            : base(tween)
        {
        }

        protected internal override void Update(float f)
        {
            // At f=0 the formula would give 2^-10 rather than 0, hence the special case. Example:
            // at f=0.5 it gives 2^-5 = 1/32.
            _tween.Update(f == 0 ? 0 : Mathf.Pow(2, (10 * (f / 1 - 1))));
        }
    }

    public class EaseExponentialOut : TweenEase
    {
        public EaseExponentialOut(TweenInterval tween)
            : base(tween)
        {
        }

        protected internal override void Update(float f)
        {
            // The special case for 1 is needed because the formula only reaches 1 - 2^-10 there.
            _tween.Update(f == 1 ? 1 : (-Mathf.Pow(2, (-10 * f / 1)) + 1));
        }
    }

    public class EaseExponentialInOut : TweenEase
    {
        public EaseExponentialInOut(TweenInterval tween)
            : base(tween)
        {
        }

        protected internal override void Update(float f)
        {
            // The endpoints pass straight through. Example: f=0.25 doubles to 0.5 and gives 0.5 *
            // 2^-5 = 1/64.
            if (f != 1 && f != 0)
            {
                f = f * 2;
                if (f < 1)
                {
                    f = 0.5f * Mathf.Pow(2, (10 * (f - 1)));
                }
                else
                {
                    f = 0.5f * (-Mathf.Pow(2, (-10 * (f - 1))) + 2);
                }
            }
            _tween.Update(f);
        }
    }
}
