namespace Tween
{
    /// <summary>
    /// EaseBounceOut mirrored in both time and value, so the bounces come at the start.
    /// </summary>
    public class EaseBounceIn : TweenEase
    {
        public EaseBounceIn(TweenInterval a) 
            : base(a)
        {
        }

        protected internal override void Update(float f)
        {
            // we must make an exception cases for '0' and '1'
            // to achieve proper 'Start()' and 'End()' results
            if (f != 0 && f != 1)
                f = 1f - EaseBounceOut.bounceTime(1f - f);

            _tween.Update(f);
        }
    }

    public class EaseBounceOut : TweenEase
    {
        public EaseBounceOut(TweenInterval a)
            : base(a)
        {
        }

        /// <summary>
        /// A drop followed by three bounces. The value reaches 1 at 4/11, 8/11 and 10/11, dips in
        /// between to 3/4, 15/16 and 63/64, and ends at 1 when f is 1.
        /// </summary>
        internal static float bounceTime(float f)
        {
            if (f < 4f / 11f)
            {
                return (121f * f * f) / 16f;
            }
            else if (f < 8f / 11f)
            {
                f -= (6f / 11f);
                return (121f / 16f * f * f) + (3f / 4f);
            }
            else if (f < (10f / 11f))
            {
                f -= (9f / 11f);
                return (121f / 16f * f * f) + (15f / 16f);
            }
            else
            {
                f -= (21f / 22f);
                return (121f / 16f * f * f) + (63f / 64f);
            }
        }

        protected internal override void Update(float f)
        {
            // we must make an exception cases for '0' and '1'
            // to achieve proper 'Start()' and 'End()' results
            if (f != 0 && f != 1)
                f = bounceTime(f);

            _tween.Update(f);
        }
    }

    public class EaseBounceInOut : TweenEase
    {
        public EaseBounceInOut(TweenInterval a) 
            : base(a)
        {
        }

        protected internal override void Update(float f)
        {
            // we must make an exception cases for '0' and '1'
            // to achieve proper 'Start()' and 'End()' results
            if (f != 0 && f != 1)
            {
                // The first half is a time-compressed EaseBounceIn scaled into [0, 0.5], and the
                // second half is EaseBounceOut scaled into [0.5, 1]. At f = 0.5, bounceTime(0)
                // gives 0.5.
                if (f < 0.5)
                {
                    f = (1f - EaseBounceOut.bounceTime(1f - f * 2f)) * 0.5f;
                }
                else
                {
                    f = EaseBounceOut.bounceTime(f * 2f - 1f) * 0.5f + 0.5f;
                }
            }

            _tween.Update(f);
        }
    }
}
