using System;
using Tween;

namespace Tween
{
    /** Repeats a tween (times). This is a interval-compatible wrapper for a finite tween. */
    public class Repeat : TweenInterval
    {
        TweenFiniteTime _tween;
        bool _isInstant;
        int _times;
        float _step;
        int _current;

        /** Constructor*/
        public Repeat(TweenFiniteTime tween, int times = Int32.MaxValue)
            : base(tween.Duration)
        {
            // Zero or negative counts are rejected. The default of Int32.MaxValue repeats
            // effectively without end.
            if (times <= 0) throw new ArgumentException("The value of argument 'times' must be greater than zero. Perhaps you have wanted to use TweenRepeatForever?");

            _times = times;
            _tween = tween;
            // The total duration is the inner duration times the count; for example, 0.5 s × 4
            // gives 2 s.
            _duration *= times;
            // Fraction of overall progress taken by one repetition; for example, 4 times gives
            // 0.25.
            _step = 1.0f / times;
            // An inner duration of 0 makes the repeat instant: each update runs the inner tween
            // once. (The base constructor floors _duration above 0, so the inner one is checked.)
            _isInstant = (tween.Duration == 0.0f);

            if (!_isInstant && _step <= 0) throw new Exception("Failed to create Repeat tween. Duration / times <= 0");
        }

        /** An instant repeat is done when its count is used up, one repetition per update. */
        public override bool Done { get { return _isInstant ? _current >= _times : base.Done; } }

        /** Called internally. You shouldn't need to call this method. */
        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            // The inner tween is started with the same target so it captures its own start values.
            _tween.Start(target);
            _current = 0;
        }

        /** Called internally. You shouldn't need to call this method. */
        protected internal override void Stop()
        {
            base.Stop();
            _tween.Stop();
        }

        protected internal override void Update(float f)
        {
            if (_isInstant)
            {
                // In instant mode, each update runs the inner tween to its end, but only until the
                // count is used up.
                if (_current < _times)
                {
                    _tween.Update(1);
                }
                _current++;
            }
            else
            {
                // Index of the repetition that f falls in; for example, f = 0.6 with a step of
                // 0.25 gives 2.
                int repetition = (int)(f / _step);

                // Moving forward, each finished repetition is completed and restarted. The last
                // one is never restarted so it can finish at f = 1.
                while (repetition > _current && _current < _times - 1)
                {
                    _tween.Update(1);
                    // A callback inside the inner tween may clear the target; stop right away if
                    // that happens.
                    if (_target == null) return;
                    _tween.Stop();
                    _tween.Start(_target);
                    _current++;
                }
                // Moving backward (f decreased), each repetition is rewound to 0 and restarted.
                while (repetition < _current && _current > 0)
                {
                    _tween.Update(0);
                    if (_target == null) return;
                    _tween.Stop();
                    _tween.Start(_target);
                    _current--;
                }
                if (_target == null) return;
                // At the ends, f is passed as it is, so f = 1 gives 1 rather than a fraction that
                // wraps to 0.
                if (f == 0 || f == 1)
                {
                    _tween.Update(f);
                }
                else
                {
                    // Local progress inside the current repetition; for example, f = 0.6 at
                    // repetition 2 gives 2.4 − 2 = 0.4.
                    _tween.Update((f / _step) - _current);
                }
            }
        }
    }
}
