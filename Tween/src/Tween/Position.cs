using System;
using UnityEngine;

namespace Tween
{
    /** Changes the position of an ITarget */
    public class PositionBy : TweenInterval
    {
        protected Vector3 _startValue;
        protected Vector3 _delta;
        protected Space _space;
        protected Axes _axes;

        public PositionBy(Vector3 distance, float duration, Space space = Space.Self)
            : base(duration)
        {
            _delta = distance;
            _space = space;
            _axes = Axes.None;
            // Only axes with a non-zero delta are written, so other axes can be moved by other
            // tweens at the same time.
            if (_delta.x != 0) _axes |= Axes.X;
            if (_delta.y != 0) _axes |= Axes.Y;
            if (_delta.z != 0) _axes |= Axes.Z;
        }

        public PositionBy(float dx, float dy, float duration, Space space = Space.Self)
            : base(duration)
        {
            // The two-component form never animates Z.
            _delta = new Vector3(dx, dy, 0f);
            _space = space;
            _axes = Axes.None;
            if (dx != 0) _axes |= Axes.X;
            if (dy != 0) _axes |= Axes.Y;
        }

        public PositionBy(float dx, float dy, float dz, float duration, Space space = Space.Self)
            : base(duration)
        {
            _delta = new Vector3(dx, dy, dz);
            _space = space;
            _axes = Axes.None;
            if (dx != 0) _axes |= Axes.X;
            if (dy != 0) _axes |= Axes.Y;
            if (dz != 0) _axes |= Axes.Z;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            _startValue = _space == Space.Self ? _target.LocalPosition : _target.Position;
        }

        protected internal override void Update(float f)
        {
            // The current position is re-read each update so that axes that are not animated keep
            // any outside changes.
            Vector3 currentPos = _space == Space.Self ? _target.LocalPosition : _target.Position;

            if ((_axes & Axes.X) != 0) currentPos.x = _startValue.x + _delta.x * f;
            if ((_axes & Axes.Y) != 0) currentPos.y = _startValue.y + _delta.y * f;
            if ((_axes & Axes.Z) != 0) currentPos.z = _startValue.z + _delta.z * f;

            if (_space == Space.Self) _target.LocalPosition = currentPos;
            else _target.Position = currentPos;
        }
    }

    /** Changes the position of an ITarget */
    public class PositionTo : PositionBy
    {
        protected Vector3 _endValue;

        public PositionTo(Vector3 position, float duration, Space space = Space.Self, Axes axes = Axes.All)
            : base(position, duration, space)
        {
            _endValue = position;
            // Replaces the delta-derived axis mask, so a target coordinate of 0 is still reached
            // when its axis is selected.
            _axes = axes;
        }

        public PositionTo(float x, float y, float z, float duration, Space space = Space.Self, Axes axes = Axes.All)
            : base(x, y, z, duration, space)
        {
            // The base constructor stored the coordinates as a delta; here they become the
            // absolute target.
            _endValue = _delta;
            _axes = axes;
        }

        public PositionTo(float x, float y, float duration, Space space = Space.Self)
            : base(x, y, duration, space)
        {
            _endValue = _delta;
            _axes = Axes.XY;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            // For example, a start of (1,0,0) and a target of (4,0,0) give a delta of (3,0,0).
            _delta = _endValue - _startValue;
        }
    }

    /** Changes the position of an ITarget to a random location within a region */
    public class PositionRandom : PositionBy
    {
        Vector3 _center;
        float _minRadius;
        float _maxRadius;

        public PositionRandom(Vector3 center, float minRadius, float maxRadius, float duration, Space space = Space.Self, Axes axes = Axes.All)
            : base(center, duration, space)
        {
            _center = center;
            _minRadius = minRadius;
            _maxRadius = maxRadius;
            _axes = axes;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            // A random point on a ring around the centre is chosen at each start, so every run can
            // land somewhere different.
            var angle = UnityEngine.Random.Range(0, 2 * Mathf.PI);
            var radius = UnityEngine.Random.Range(_minRadius, _maxRadius);
            _delta.x = _center.x + Mathf.Cos(angle) * radius;
            _delta.y = _center.y + Mathf.Sin(angle) * radius;
            // Z is set to the start Z, so after the subtraction below the Z delta is 0.
            _delta.z = _startValue.z;
            // Converts the absolute destination into a delta from the start position.
            _delta -= _startValue;
        }
    }

    /** Drops the position of ITarget to a specified amount using a fall amount  */
    public class PositionDropTo : PositionBy
    {
        protected Vector3 _endValue;
        protected float _flection;
        protected bool _leftFlection;

        public PositionDropTo(Vector3 position, float duration, float flection, bool leftFlection = false, Space space = Space.Self)
            : base(position, duration, space)
        {
            _endValue = position;
            _flection = flection;
            _leftFlection = leftFlection;
        }

        public PositionDropTo(float x, float y, float z, float duration, float flection, bool leftFlection = false, Space space = Space.Self)
            : base(x, y, z, duration, space)
        {
            _endValue = _delta;
            _flection = flection;
            _leftFlection = leftFlection;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            _delta = _endValue - _startValue;
        }

        protected internal override void Update(float f)
        {
            Vector3 currentPos;
            if (_leftFlection)
            {
                // X follows f raised to the flection power while Y follows sqrt(f); both reach the
                // full delta at f = 1.
                currentPos = new Vector3(_startValue.x + _delta.x * Mathf.Pow(f, _flection), _startValue.y + _delta.y * Mathf.Sqrt(f), _startValue.z + _delta.z);
            }
            else
            {
                // The same curve with the axes swapped. Z gets its full delta at every step.
                currentPos = new Vector3(_startValue.x + _delta.x * Mathf.Sqrt(f), _startValue.y + _delta.y * Mathf.Pow(f, _flection), _startValue.z + _delta.z);
            }
            if (_space == Space.Self) _target.LocalPosition = currentPos;
            else _target.Position = currentPos;
        }
    }

    /** ChangePosition action Helper. Implements the static functions to create a change in the position of a target. \n
     * The functions are  ChangePosition.By(), ChangePosition.ByX(), ChangePosition.ByY(), ChangePosition.ByZ(), ChangePosition.To(), ChangePosition.ToX(), 
     * ChangePosition.ToY(), ChangePosition.ToZ()". */
    public static class ChangePosition
    {
        /** Changes the position of an object by the specified amount */
        public static TweenInterval By(Vector3 delta, float duration, Space space = Space.Self) { return new PositionBy(delta, duration, space); }

        /** Changes the position of an object by the specified amount in x,y,axes. */
        public static TweenInterval By(float dx, float dy, float dz, float duration, Space space = Space.Self) { return new PositionBy(dx, dy, dz, duration, space); }

        /** Changes the position of an object by the specified amount in x axes. */
        public static TweenInterval ByX(float dx, float duration, Space space = Space.Self) { return new PositionBy(dx, 0f, 0f, duration, space); }

        /** Changes the position of an object by the specified amount in y axes. */
        public static TweenInterval ByY(float dy, float duration, Space space = Space.Self) { return new PositionBy(0f, dy, 0f, duration, space); }

        /** Changes the position of an object by the specified amount in z axes. */
        public static TweenInterval ByZ(float dz, float duration, Space space = Space.Self) { return new PositionBy(0f, 0f, dz, duration, space); }

        /** Changes the position of an object by the specified amount in x, y axes */
        public static TweenInterval ByXY(float dx, float dy, float duration, Space space = Space.Self) { return new PositionBy(dx, dy, 0f, duration, space); }

        /** Changes the position of an object to reach the specified values */
        public static TweenInterval To(Vector3 position, float duration, Space space = Space.Self, Axes axes = Axes.All) { return new PositionTo(position, duration, space, axes); }

        /** Changes the position of an object to the specified values. */
        public static TweenInterval To(float x, float y, float z, float duration, Space space = Space.Self, Axes axes = Axes.All) { return new PositionTo(x, y, z, duration, space, axes); }

        /** Changes the position of an object to reach the specified value in x axes. */
        public static TweenInterval ToX(float x, float duration, Space space = Space.Self) { return new PositionTo(x, 0f, 0f, duration, space, Axes.X); }

        /** Changes the position of an object to reach the specified value in y axes. */
        public static TweenInterval ToY(float y, float duration, Space space = Space.Self) { return new PositionTo(0f, y, 0f, duration, space, Axes.Y); }

        /** Changes the position of an object to reach the specified value in z axes.  */
        public static TweenInterval ToZ(float z, float duration, Space space = Space.Self) { return new PositionTo(0f, 0f, z, duration, space, Axes.Z); }

        /** Changes the position of an object to reach the specified values in the x,y axes. */
        public static TweenInterval ToXY(float x, float y, float duration, Space space = Space.Self) { return new PositionTo(x, y, 0f, duration, space, Axes.XY); }
    }
}
