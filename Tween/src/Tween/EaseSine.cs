/*
 * Sine easings map progress through part of a cosine wave. The constant 1.5707963 is pi/2, so In
 * and Out each trace a quarter wave from 0 to 1, and InOut traces a half wave.
 */
using UnityEngine;

namespace Tween
{
    public class EaseSinIn : TweenEase
    {
        public EaseSinIn(TweenInterval tween)
            : base(tween)
        {
        }

        protected internal override void Update(float f)
        {
            // Example: f=0.5 gives 1 - cos(pi/4), about 0.293, so the start is slow.
            _tween.Update(-1 * Mathf.Cos(f * 1.57079632679490f) + 1);
        }
    }

    public class EaseSinOut : TweenEase
    {
        public EaseSinOut(TweenInterval tween)
            : base(tween)
        {
        }

        protected internal override void Update(float f)
        {
            _tween.Update(Mathf.Sin(f * 1.57079632679490f));
        }
    }

    public class EaseSinInOut : TweenEase
    {
        public EaseSinInOut(TweenInterval tween)
            : base(tween)
        {
        }

        protected internal override void Update(float f)
        {
            // At f=0.5 the cosine is 0, giving 0.5; the ends give exactly 0 and 1.
            _tween.Update(-0.5f * (Mathf.Cos(Mathf.PI * f) - 1));
        }
    }
}
