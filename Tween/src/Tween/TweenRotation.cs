using UnityEngine;

namespace Tween
{
    /** Changes the rotation of an ITarget */
    public class RotationBy : TweenInterval
    {
        protected Vector3 _startValue;
        protected Vector3 _delta;
        protected Space _space;
        protected Axes _axes;

        public RotationBy(Vector3 dAngle, float duration, Space space = Space.Self)
            : base(duration)
        {
            _delta = dAngle;
            _space = space;
            _axes = Axes.None;
            // Only axes with a non-zero delta are written, so other axes keep their angles.
            if (_delta.x != 0) _axes |= Axes.X;
            if (_delta.y != 0) _axes |= Axes.Y;
            if (_delta.z != 0) _axes |= Axes.Z;
        }

        public RotationBy(float dx, float dy, float dz, float duration, Space space = Space.Self)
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
            // Angles are captured as Euler vectors at start; By tweens add the delta to these raw
            // values with no wrapping.
            _startValue = _space == Space.Self ? _target.LocalRotation : _target.Rotation;
        }

        protected internal override void Update(float f)
        {
            // The current angles are re-read so that axes that are not selected keep any changes
            // made during the tween.
            Vector3 currentRot = _space == Space.Self ? _target.LocalRotation : _target.Rotation;

            if ((_axes & Axes.X) != 0) currentRot.x = _startValue.x + _delta.x * f;
            if ((_axes & Axes.Y) != 0) currentRot.y = _startValue.y + _delta.y * f;
            if ((_axes & Axes.Z) != 0) currentRot.z = _startValue.z + _delta.z * f;

            if (_space == Space.Self) _target.LocalRotation = currentRot;
            else _target.Rotation = currentRot;
        }
    }

    /** Changes the rotation of an ITarget */
    public class RotationTo : RotationBy
    {
        protected Vector3 _endValue;
        protected RotationDirection _direction;

        public RotationTo(Vector3 angle, float duration, RotationDirection direction = RotationDirection.ShortestArc, Space space = Space.Self, Axes axes = Axes.All)
            : base(angle, duration, space)
        {
            // The base constructor stored the angles as a delta; here they become the absolute
            // target, and Start replaces the delta.
            _endValue = _delta;
            _direction = direction;
            _axes = axes;
        }

        public RotationTo(float x, float y, float z, float duration, RotationDirection direction = RotationDirection.ShortestArc, Space space = Space.Self, Axes axes = Axes.All)
            : base(x, y, z, duration, space)
        {
            _endValue = _delta;
            _direction = direction;
            _axes = axes;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);

            // x
            if (_startValue.x > 0f) _startValue.x = _startValue.x % 360;
            else _startValue.x = _startValue.x % -360;

            // Folded into -180..180; for example, a start of 350 and a target of 10 give −340,
            // which becomes 20.
            _delta.x = _endValue.x - _startValue.x;
            if (_delta.x > 180) _delta.x -= 360;
            if (_delta.x < -180) _delta.x += 360;

            // y
            if (_startValue.y > 0f) _startValue.y = _startValue.y % 360;
            else _startValue.y = _startValue.y % -360;

            _delta.y = _endValue.y - _startValue.y;
            if (_delta.y > 180) _delta.y -= 360;
            if (_delta.y < -180) _delta.y += 360;

            // z
            if (_startValue.z > 0f) _startValue.z = _startValue.z % 360;
            else _startValue.z = _startValue.z % -360;

            // Z is not folded here; only the direction switch below adjusts it.
            _delta.z = _endValue.z - _startValue.z;

            // Each adjustment adds or subtracts 360 at most once, so it assumes that the target
            // angles are themselves within one turn.
            switch (_direction)
            {
                case RotationDirection.ShortestArc:
                    if (_delta.x > 180) _delta.x -= 360;
                    if (_delta.x < -180) _delta.x += 360;
                    if (_delta.y > 180) _delta.y -= 360;
                    if (_delta.y < -180) _delta.y += 360;
                    if (_delta.z > 180) _delta.z -= 360;
                    if (_delta.z < -180) _delta.z += 360;
                    break;

                // Clockwise forces each delta into the range -360..0; for example, +90 becomes
                // −270.
                case RotationDirection.Clockwise:
                    if (_delta.x > 0) _delta.x -= 360;
                    if (_delta.x < -360) _delta.x += 360;
                    if (_delta.y > 0) _delta.y -= 360;
                    if (_delta.y < -360) _delta.y += 360;
                    if (_delta.z > 0) _delta.z -= 360;
                    if (_delta.z < -360) _delta.z += 360;
                    break;

                // Counterclockwise forces each delta into the range 0..360; for example, −90
                // becomes 270.
                case RotationDirection.Counterclockwise:
                    if (_delta.x < 0) _delta.x += 360;
                    if (_delta.x > 360) _delta.x -= 360;
                    if (_delta.y < 0) _delta.y += 360;
                    if (_delta.y > 360) _delta.y -= 360;
                    if (_delta.z < 0) _delta.z += 360;
                    if (_delta.z > 360) _delta.z -= 360;
                    break;

            }
        }
    }

    /** ChangeRotation action Helper. Implements the static functions to create a change in the rotation of a target. \n
      * The functions are  ChangeRotation.By(), ChangeRotation.ByX(), ChangeRotation.ByY(), ChangeRotation.ByZ(), ChangeRotation.To(), ChangeRotation.ToX(), 
      * ChangeRotation.ToY(), ChangeRotation.ToZ()". */
    public static class ChangeRotation
    {
        /** Changes the rotation of an ITarget by the specified amount */
        public static TweenInterval By(Vector3 delta, float duration, Space space = Space.Self) { return new RotationBy(delta, duration, space); }

        /** Changes the rotation of an ITarget by the specified amount */
        public static TweenInterval By(float dx, float dy, float dz, float duration, Space space = Space.Self) { return new RotationBy(dx, dy, dz, duration, space); }

        /** Changes the rotation of an ITarget by the specified amount in x axes. */
        public static TweenInterval ByX(float dx, float duration, Space space = Space.Self) { return new RotationBy(dx, 0f, 0f, duration, space); }

        /** Changes the rotation of an ITarget by the specified amount in y axes. */
        public static TweenInterval ByY(float dy, float duration, Space space = Space.Self) { return new RotationBy(0f, dy, 0f, duration, space); }

        /** Changes the rotation of an ITarget by the specified amount in z axes. */
        public static TweenInterval ByZ(float dz, float duration, Space space = Space.Self) { return new RotationBy(0f, 0f, dz, duration, space); }

        /** Changes the rotation of an ITarget to reach the specified values by taking the shortest arc. */
        public static TweenInterval To(Vector3 angle, float duration, Space space = Space.Self, Axes axes = Axes.All) { return new RotationTo(angle, duration, RotationDirection.ShortestArc, space, axes); }

        /** Changes the rotation of an ITarget to the specified values by taking the shortest arc. */
        public static TweenInterval To(float x, float y, float z, float duration, Space space = Space.Self, Axes axes = Axes.All) { return new RotationTo(x, y, z, duration, RotationDirection.ShortestArc, space, axes); }

        /** Changes the rotation of an ITarget to reach the specified value in x axes by taking the shortest arc. */
        public static TweenInterval ToX(float x, float duration, Space space = Space.Self) { return new RotationTo(x, 0f, 0f, duration, RotationDirection.ShortestArc, space, Axes.X); }

        /** Changes the rotation of an ITarget to reach the specified value in y axes by taking the shortest arc. */
        public static TweenInterval ToY(float y, float duration, Space space = Space.Self) { return new RotationTo(0f, y, 0f, duration, RotationDirection.ShortestArc, space, Axes.Y); }

        /** Changes the rotation of an ITarget to reach the specified value in z axes by taking the shortest arc. */
        public static TweenInterval ToZ(float z, float duration, Space space = Space.Self) { return new RotationTo(0f, 0f, z, duration, RotationDirection.ShortestArc, space, Axes.Z); }
    }
}
