/*
 * One serializable pairing of a tag with an animation curve, as stored in TweenCurvesCollection.
 * The constructors and the setter never leave the curve null, and it defaults to a straight line
 * from (0,0) to (1,1).
 */
using System;
using UnityEngine;

namespace Tween
{
    [Serializable]
    public class TweenCurvesCollectionItem
    {
        public string Tag;

        [SerializeField]
        AnimationCurve _curve;

        public TweenCurvesCollectionItem()
        {
            this.Tag = null;
            // A linear 0..1 curve maps progress to itself, so an unedited item leaves the tween's
            // timing unchanged.
            this._curve = AnimationCurve.Linear(0, 0, 1, 1);
        }

        public TweenCurvesCollectionItem(string tag)
        {
            this.Tag = tag;
            this._curve = AnimationCurve.Linear(0, 0, 1, 1);
        }

        public TweenCurvesCollectionItem(string tag, AnimationCurve curve)
        {
            if (curve == null) throw new ArgumentNullException("curve");
            this.Tag = tag;
            this._curve = curve;
        }

        public AnimationCurve Curve
        {
            get { return _curve; }
            // The internal setter ignores null, so EaseCurve never gets a null curve to evaluate
            // from this setter.
            internal set
            {
                if (value != null)
                {
                    _curve = value;
                }
            }
        }
    }
}
