/*
 * Elastic easings wrap an interval and feed it a sine wave under an exponential envelope. The wave
 * oscillates around the start (In), the end (Out) or both halves (InOut). Progress of exactly 0 or
 * 1 is passed through unchanged, so the tween starts and ends on its exact values. _period sets
 * the wavelength in progress units, and s shifts the phase by a quarter period.
 */
using UnityEngine;

namespace Tween
{
    public class EaseElasticIn : TweenEase
    {
        private float _period;

        public EaseElasticIn(TweenInterval tween, float period = -0.7853982f)
            : base(tween)
        {
            _period = period;
        }

        protected internal override void Update(float f)
        {
            var newT = 0f;
            if (f == 0f || f == 1f)
            {
                newT = f;
            }
            else
            {
                var s = _period / 4;
                f = f - 1;
                // After f -= 1 the exponent 10*f runs from -10 up to 0, so the envelope grows from
                // 2^-10 to 1 as progress nears the end. Example: at f=0.5 the envelope is 2^-5 =
                // 1/32.
                newT = -Mathf.Pow(2, 10 * f) * Mathf.Sin((f - s) * (Mathf.PI * 2) / _period);
            }
            _tween.Update(newT);
        }
    }

    public class EaseElasticOut : TweenEase
    {
        private float _period;

        public EaseElasticOut(TweenInterval tween, float period = 0.7853982f)
            : base(tween)
        {
            _period = period;
        }
        
        protected internal override void Update(float f)
        {
            var newT = 0f;
            if (f == 0f || f == 1f)
            {
                newT = f;
            }
            else
            {
                var s = _period / 4f;
                // The envelope 2^(-10f) shrinks from 1 toward 2^-10, so the wave settles around 1.
                // Example: at f=0.5 the result is 1 plus the sine term divided by 32.
                newT = Mathf.Pow(2, -10 * f) * Mathf.Sin((f - s) * (Mathf.PI * 2) / _period) + 1;
            }

            _tween.Update(newT);
        }
    }

    public class EaseElasticInOut : TweenEase
    {
        private float _period;

        public EaseElasticInOut(TweenInterval tween, float period = 0.7853982f)
            : base(tween)
        {
            _period = period;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            // A zero period would divide by zero in Update, so Start replaces it with 0.45 before
            // the first step; only InOut does this.
            if (this._period == 0)
            {
                this._period = 0.45000002f;
            }
        }

        protected internal override void Update(float f)
        {
            var newT = 0f;
            if (f == 0f || f == 1f)
            {
                newT = f;
            }
            else
            {
                // Each half of progress is mapped onto -1..0 and 0..1. The first half uses the In
                // shape scaled by 0.5, and the second uses the Out shape scaled by 0.5 and lifted
                // by 1. Example: f=0.25 becomes -0.5, with an envelope of 2^-5.
                f = f * 2;
                var s = _period / 4;
                f = f - 1;
                if (f < 0)
                {
                    newT = -0.5f * Mathf.Pow(2, 10 * f) * Mathf.Sin((f - s) * (Mathf.PI * 2) / _period);
                }
                else
                {
                    newT = Mathf.Pow(2, -10 * f) * Mathf.Sin((f - s) * (Mathf.PI * 2) / _period) * 0.5f + 1;
                }
            }
            _tween.Update(newT);
        }
    }
}
