/*
 * Remaps tween progress through a Unity AnimationCurve before passing it to the wrapped interval.
 * The curve is either given directly or looked up by tag in TweenCurvesCollection.
 */
using System;
using UnityEngine;

namespace Tween
{
    /// <summary>
    /// Ease Curve action base on a TweenInterval object.
    /// </summary>
    public class EaseCurve : TweenEase
    {
        private AnimationCurve _curve;

        public EaseCurve(AnimationCurve curve, TweenInterval tween)
            : base(tween)
        {
            if (curve == null) throw new ArgumentNullException("curve");
            _curve = curve;
        }

        public EaseCurve(string curveTag, TweenInterval tween)
            : base(tween)
        {
            // The lookup runs once, at construction. The collection asset must load from
            // Resources, and an unknown tag throws MissingMemberException.
            var item = TweenCurvesCollection.Instance.FindItem(curveTag);
            if (item == null)
                throw new MissingMemberException(String.Format("There is no tween curve with tag '{0}'", curveTag));

            _curve = item.Curve;
        }

        protected internal override void Update(float f)
        {
            // The curve value is passed on unclamped, so curve keys outside 0..1 make the tween
            // overshoot or undershoot.
            var t = _curve.Evaluate(f);
            _tween.Update(t);
        }
    }
}
