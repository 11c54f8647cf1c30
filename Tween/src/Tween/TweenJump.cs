/*
 * Moves a target along a hopping path over the interval: the x and z offsets grow linearly with
 * progress, while the y offset also adds a repeated parabolic arc. JumpBy reads the start position
 * from local or world space in Start. JumpTo then turns its stored end point into the delta.
 */
using UnityEngine;

namespace Tween
{
    /** Changes the position of an ITarget */
    public class JumpBy : TweenInterval
    {
        protected int _jumps;
        protected float _height;
        protected Vector3 _startValue;
        protected Vector3 _delta;
        protected Space _space;

        public JumpBy(Vector3 position, int jumps, float height, float duration, Space space = Space.Self)
            : base(duration)
        {
            _delta = position;
            // The jump count is clamped to at least 1, so the path always has at least one arc.
            _jumps = jumps < 1 ? 1 : jumps;
            _height = height;
            _space = space;
        }

        public JumpBy(float x, float y, float z, int jumps, float height, float duration, Space space = Space.Self)
            : this(new Vector3(x, y, z), jumps, height, duration, space) { }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            _startValue = _space == Space.Self ? _target.LocalPosition : _target.Position;
        }

        protected internal override void Update(float f)
        {
            if (_space == Space.Self) _target.LocalPosition = _startValue + _delta * f;
            else _target.Position = _startValue + _delta * f;

            // frac is the progress within the current hop. The arc peaks at height when frac is
            // 0.5 and is 0 at each hop's ends. Example: f 0.3 with 2 jumps gives frac 0.6 and a
            // lift of 0.96 times height.
            var frac = (f * _jumps) % 1f;
            var y = _height * 4 * frac * (1 - frac);
            y += _delta.y * f;
            var x = _delta.x * f;
            // This write replaces the linear position set just above.
            if (_space == Space.Self) _target.LocalPosition = _startValue + new Vector3(x, y, _delta.z * f);
            else _target.Position = _startValue + new Vector3(x, y, _delta.z * f);
        }
    }

    /** Changes the position of an ITarget */
    public class JumpTo : JumpBy
    {
        protected Vector3 _endValue;

        public JumpTo(Vector3 position, int jumps, float height, float duration, Space space = Space.Self)
            : base(position, jumps, height, duration, space)
        {
            _endValue = position;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            _delta = _endValue - _startValue;
        }
    }
}
