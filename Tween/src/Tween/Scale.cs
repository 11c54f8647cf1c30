/*
 * Animates a target's scale over the interval. ScaleBy reads the target's scale in Start. On each
 * Update with progress f from 0 to 1, it writes start plus delta times f on each flagged axis and
 * leaves other axes as the target has them. ScaleTo reuses that Update but replaces the delta in
 * Start with the end value minus the scale read there, so Start must run before the first Update.
 */
using UnityEngine;

namespace Tween
{
    /** Changes the scale of an ITarget */
    public class ScaleBy : TweenInterval
    {
        protected Vector3 _startValue;
        protected Vector3 _delta;
        protected Axes _axes;

        public ScaleBy(Vector3 dScale, float duration)
            : base(duration)
        {
            _delta = dScale;
            // Only axes with a nonzero delta are flagged, so a zero component leaves that axis of
            // the scale unchanged instead of rewriting it.
            _axes = Axes.None;
            if (_delta.x != 0) _axes |= Axes.X;
            if (_delta.y != 0) _axes |= Axes.Y;
            if (_delta.z != 0) _axes |= Axes.Z;
        }

        public ScaleBy(float dx, float dy, float dz, float duration)
            : base(duration)
        {
            _delta = new Vector3(dx, dy, dz);
            _axes = Axes.None;
            if (dx != 0) _axes |= Axes.X;
            if (dy != 0) _axes |= Axes.Y;
            if (dz != 0) _axes |= Axes.Z;
        }

        public ScaleBy(float dx, float dy, float duration)
            : base(duration)
        {
            _delta = new Vector3(dx, dy, 0f);
            _axes = Axes.None;
            if (dx != 0) _axes |= Axes.X;
            if (dy != 0) _axes |= Axes.Y;
        }

        /// <summary>
        /// Here the axes come from the argument, not from the delta, so a dScale of 0 still writes
        /// every listed axis.
        /// </summary>
        public ScaleBy(float dScale, float duration, Axes axes = Axes.All)
            : base(duration)
        {
            _delta = new Vector3(dScale, dScale, dScale);
            _axes = axes;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            _startValue = _target.Scale;
        }

        protected internal override void Update(float f)
        {
            Vector3 currentScale = _target.Scale;
            // Example: start x 1, delta x 0.5 and f 0.4 give x = 1.2.
            if ((_axes & Axes.X) != 0) currentScale.x = _startValue.x + _delta.x * f;
            if ((_axes & Axes.Y) != 0) currentScale.y = _startValue.y + _delta.y * f;
            if ((_axes & Axes.Z) != 0) currentScale.z = _startValue.z + _delta.z * f;
            _target.Scale = currentScale;
        }
    }

    /** Changes the scale of an ITarget */
    public class ScaleTo : ScaleBy
    {
        protected Vector3 _endValue;

        public ScaleTo(Vector3 scale, float duration, Axes axes = Axes.All)
            : base(scale, duration)
        {
            _endValue = scale;
            // Replaces the axes the base built from nonzero components, so a target component of 0
            // is still animated toward 0 on each listed axis.
            _axes = axes;
        }

        public ScaleTo(float x, float y, float z, float duration, Axes axes = Axes.All)
            : base(x, y, z, duration)
        {
            _endValue = new Vector3(x, y, z);
            _axes = axes;
        }

        public ScaleTo(float x, float y, float duration)
            : base(x, y, duration)
        {
            _endValue = new Vector3(x, y, 0f);
            _axes = Axes.XY;
        }

        public ScaleTo(float scale, float duration, Axes axes = Axes.All)
            : base(scale, duration, axes)
        {
            _endValue = new Vector3(scale, scale, scale);
            _axes = axes;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            _delta = _endValue - _startValue;
        }
    }
}
