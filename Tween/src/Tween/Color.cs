using UnityEngine;

namespace Tween
{
    /** Changes the color of an ITarget */
    public class ColorBy : TweenInterval
    {
        /// <summary>
        /// Start values (_s*) and per-channel deltas (_d*); the tween writes start + delta * f for
        /// each enabled channel.
        /// </summary>
        protected float _sr, _sg, _sb, _sa;
        protected float _dr, _dg, _db, _da;
        protected ColorChannels _channels;

        public ColorBy(float r, float g, float b, float a, float duration)
            : base(duration)
        {
            _dr = r;
            _dg = g;
            _db = b;
            _da = a;
            _channels = ColorChannels.None;
            // Only channels with a non-zero delta are animated, so the target's other channels are
            // left as they are.
            if (_dr != 0) _channels |= ColorChannels.R;
            if (_dg != 0) _channels |= ColorChannels.G;
            if (_db != 0) _channels |= ColorChannels.B;
            if (_da != 0) _channels |= ColorChannels.A;
        }

        public ColorBy(int r, int g, int b, int a, float duration)
            : base(duration)
        {
            // Byte-scale ints are mapped to 0..1; for example, 51 becomes 0.2.
            _dr = r / 255f;
            _dg = g / 255f;
            _db = b / 255f;
            _da = a / 255f;
            _channels = ColorChannels.None;
            if (_dr != 0) _channels |= ColorChannels.R;
            if (_dg != 0) _channels |= ColorChannels.G;
            if (_db != 0) _channels |= ColorChannels.B;
            if (_da != 0) _channels |= ColorChannels.A;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            // The start colour is read when the tween starts, not at construction, so a reused
            // tween is relative to the colour at each start.
            Color c = _target.Color;
            _sr = c.r;
            _sg = c.g;
            _sb = c.b;
            _sa = c.a;
        }

        protected internal override void Update(float f)
        {
            // The current colour is read each update so that channels that are not enabled keep
            // any changes made elsewhere.
            Color c = _target.Color;
            if ((_channels & ColorChannels.R) != 0) c.r = _sr + _dr * f;
            if ((_channels & ColorChannels.G) != 0) c.g = _sg + _dg * f;
            if ((_channels & ColorChannels.B) != 0) c.b = _sb + _db * f;
            if ((_channels & ColorChannels.A) != 0) c.a = _sa + _da * f;
            _target.Color = c;
        }
    }

    /** Changes the color of an ITarget */
    public class ColorTo : ColorBy
    {
        /// <summary>
        /// Target colour. The base constructor stores the same values as deltas, and Start replaces
        /// them with target minus start.
        /// </summary>
        protected float _er, _eg, _eb, _ea;

        public ColorTo(float r, float g, float b, float a, float duration, ColorChannels channels = ColorChannels.RGBA)
            : base(r, g, b, a, duration)
        {
            _er = r;
            _eg = g;
            _eb = b;
            _ea = a;
            // Replaces the channel mask derived from non-zero deltas, so a target component of 0
            // is still reached when its channel is selected.
            _channels = channels;
        }

        public ColorTo(int r, int g, int b, int a, float duration, ColorChannels channels = ColorChannels.RGBA)
            : base(r, g, b, a, duration)
        {
            // The base int constructor has already scaled the components to 0..1 in _d*, so the
            // targets are copied from there.
            _er = _dr;
            _eg = _dg;
            _eb = _db;
            _ea = _da;
            _channels = channels;
        }

        public ColorTo(Color color, float duration, ColorChannels channels = ColorChannels.RGBA)
            : this(color.r, color.g, color.b, color.a, duration, channels) { }

        public ColorTo(Color32 color, float duration, ColorChannels channels = ColorChannels.RGBA)
            : this((int)color.r, (int)color.g, (int)color.b, (int)color.a, duration, channels) { }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            // The delta is recomputed from the colour at each start; for example, a start alpha of
            // 0.2 and a target of 1 give a delta of 0.8.
            _dr = _er - _sr;
            _dg = _eg - _sg;
            _db = _eb - _sb;
            _da = _ea - _sa;
        }
    }


    /** Changes the opacity of an object */
    public class OpacityTo : TweenInterval
    {
        protected float _startValue;
        protected float _delta;
        protected float _endValue;

        public OpacityTo(float opacity, float duration)
            : base(duration)
        {
            _endValue = opacity;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            // Only alpha is captured and written; the RGB channels are left as they are on every
            // update.
            _startValue = target.Color.a;
            _delta = _endValue - _startValue;
        }

        protected internal override void Update(float f)
        {
            var color = _target.Color;
            // For example, a start of 1 and a target of 0 give 0.5 at f = 0.5.
            color.a = _startValue + _delta * f;
            _target.Color = color;
        }
    }


    /** ChangeColor action Helper. Implements the static functions to create a change of the color of a target. \n
      * The functions are  ChangeColor.By(), ChangeColor.ByR(), ChangeColor.ByG(), ChangeColor.ByB(), ChangeColor.ByA(), ChangeColor.ByRGB(), 
      * ChangeColor.To(), ChangeColor.ToR(), ChangeColor.ToG(), ChangeColor.ToB(), ChangeColor.ToA(), ChangeColor.ToRGB(). */
    public static class ChangeColor
    {
        /** Changes the color of an object by the specified amount */
        public static TweenInterval By(float r, float g, float b, float a, float duration) { return new ColorBy(r, g, b, a, duration); }

        /** Changes the color of an object by the specified amount */
        public static TweenInterval By(int r, int g, int b, int a, float duration) { return new ColorBy(r, g, b, a, duration); }

        /** Changes the red component of the object by the specified amount */
        public static TweenInterval ByR(float r, float duration) { return new ColorBy(r, 0f, 0f, 0f, duration); }

        /** Changes the red component of the object by the specified amount */
        public static TweenInterval ByR(int r, float duration) { return new ColorBy(r, 0, 0, 0, duration); }

        /** Changes the green component of the object by the specified amount */
        public static TweenInterval ByG(float g, float duration) { return new ColorBy(0f, g, 0f, 0f, duration); }

        /** Changes the green component of the object by the specified amount */
        public static TweenInterval ByG(int g, float duration) { return new ColorBy(0, g, 0, 0, duration); }

        /** Changes the blue component of the object by the specified amount */
        public static TweenInterval ByB(float b, float duration) { return new ColorBy(0f, 0f, b, 0f, duration); }

        /** Changes the blue component of the object by the specified amount */
        public static TweenInterval ByB(int b, float duration) { return new ColorBy(0, 0, b, 0, duration); }

        /** Changes the alpha component of the object by the specified amount */
        public static TweenInterval ByA(float a, float duration) { return new ColorBy(0f, 0f, 0f, a, duration); }

        /** Changes the alpha component of the object by the specified amount */
        public static TweenInterval ByA(int a, float duration) { return new ColorBy(0, 0, 0, a, duration); }

        /** Changes the color of an object by the specified amount */
        public static TweenInterval ByRGB(float r, float g, float b, float duration) { return new ColorBy(r, g, b, 0f, duration); }

        /** Changes the color of an object by the specified amount */
        public static TweenInterval ByRGB(int r, int g, int b, float duration) { return new ColorBy(r, g, b, 0, duration); }


        /** Changes the color of an object to reach the specified values */
        public static TweenInterval To(float r, float g, float b, float a, float duration, ColorChannels channels = ColorChannels.RGBA) { return new ColorTo(r, g, b, a, duration, channels); }

        /** Changes the color of an object to reach the specified values */
        public static TweenInterval To(int r, int g, int b, int a, float duration, ColorChannels channels = ColorChannels.RGBA) { return new ColorTo(r, g, b, a, duration, channels); }

        /** Changes the red component of the object to reach the specified value */
        public static TweenInterval ToR(float r, float duration) { return new ColorTo(r, 0f, 0f, 0f, duration, ColorChannels.R); }

        /** Changes the red component of the object to reach the specified value */
        public static TweenInterval ToR(int r, float duration) { return new ColorTo(r, 0, 0, 0, duration, ColorChannels.R); }

        /** Changes the green component of the object to reach the specified value */
        public static TweenInterval ToG(float g, float duration) { return new ColorTo(0f, g, 0f, 0f, duration, ColorChannels.G); }

        /** Changes the green component of the object to reach the specified value */
        public static TweenInterval ToG(int g, float duration) { return new ColorTo(0, g, 0, 0, duration, ColorChannels.G); }

        /** Changes the blue component of the object to reach the specified value */
        public static TweenInterval ToB(float b, float duration) { return new ColorTo(0f, 0f, b, 0f, duration, ColorChannels.B); }

        /** Changes the blue component of the object to reach the specified value */
        public static TweenInterval ToB(int b, float duration) { return new ColorTo(0, 0, b, 0, duration, ColorChannels.B); }

        /** Changes the alpha component of the object to reach the specified value */
        public static TweenInterval ToA(float a, float duration) { return new ColorTo(0f, 0f, 0f, a, duration, ColorChannels.A); }

        /** Changes the alpha component of the object to reach the specified value */
        public static TweenInterval ToA(int a, float duration) { return new ColorTo(0, 0, 0, a, duration, ColorChannels.A); }

        /** Changes the color of an object to reach the specified values */
        public static TweenInterval ToRGB(float r, float g, float b, float duration) { return new ColorTo(r, g, b, 0f, duration, ColorChannels.RGB); }

        /** Changes the color of an object to reach the specified values */
        public static TweenInterval ToRGB(int r, int g, int b, float duration) { return new ColorTo(r, g, b, 0, duration, ColorChannels.RGB); }
    }
}
