/*
 * Rate easings raise progress to a power before updating the wrapped interval. In uses f^rate and
 * Out uses f^(1/rate). InOut uses a scaled f^rate on the first half and mirrors it on the second.
 */
using UnityEngine;

namespace Tween
{
    public class EaseRateIn : TweenEase
    {
        private float _rate;

        public EaseRateIn(TweenInterval tween, float rate = 2)
            : base(tween)
        {
            _rate = rate;
        }

        protected internal override void Update(float f)
        {
            _tween.Update(Mathf.Pow(f, _rate));
        }
    }

    public class EaseRateOut : TweenEase
    {
        private float _rate;

        public EaseRateOut(TweenInterval tween, float rate = 2)
            : base(tween)
        {
            // The reciprocal is stored so Update can make the same power call as In; a rate of 2
            // gives a square root.
            _rate = 1f / rate;
        }

        protected internal override void Update(float f)
        {
            _tween.Update(Mathf.Pow(f, _rate));
        }
    }

    public class EaseRateInOut : TweenEase
    {
        private float _rate;

        public EaseRateInOut(TweenInterval tween, float rate = 2)
            : base(tween)
        {
            _rate = rate;
        }

        protected internal override void Update(float f)
        {
            // Example with rate 2: f=0.25 becomes 0.5 and gives 0.5*0.25 = 0.125, while f=0.75
            // gives 1 - 0.5*0.25 = 0.875.
            f = f * 2;
            if (f < 1)
            {
                _tween.Update(0.5f * (Mathf.Pow(f, _rate)));
            }
            else
            {
                _tween.Update(1.0f - 0.5f * (Mathf.Pow(2 - f, _rate)));
            }
        }
    }
}
