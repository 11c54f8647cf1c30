namespace Tween
{
    /// <summary>
    /// Runs its tweens one after another: each starts when the previous one is Done, so a run of
    /// instant tweens fires within one step.
    /// </summary>
    public class Sequence : TweenFiniteTime
    {
        readonly BaseTween[] _tweens;
        int _current;

        public Sequence(params BaseTween[] tweens)
        {
            _tweens = tweens;
            foreach (var tween in tweens) _duration += DurationOf(tween);
        }

        public override bool Done
        {
            get { return _current >= _tweens.Length; }
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            _current = 0;
            if (_tweens.Length > 0) _tweens[0].Start(target);
        }

        protected internal override void Stop()
        {
            if (_current < _tweens.Length) _tweens[_current].Stop();
            base.Stop();
        }

        internal override void Step(float dt)
        {
            // A callback may stop the sequence (the target is then cleared), so it is checked after
            // every tween.
            while (_current < _tweens.Length && _target != null)
            {
                var tween = _tweens[_current];
                tween.Step(dt);
                if (!tween.Done || _target == null) return;
                tween.Stop();
                _current++;
                if (_current < _tweens.Length) _tweens[_current].Start(_target);
            }
        }

        /// <summary>
        /// Progress from an outer tween (Union, Repeat): the tweens before the time reached are
        /// finished in order and the current one gets its own progress.
        /// </summary>
        protected internal override void Update(float f)
        {
            float reached = f * _duration, start = 0;
            for (int i = 0; i < _current; i++) start += DurationOf(_tweens[i]);
            while (_current < _tweens.Length && _target != null)
            {
                var tween = _tweens[_current];
                float duration = DurationOf(tween);
                float progress = duration <= 0 ? 1 : (reached - start) / duration;
                if (progress < 1 && f < 1)
                {
                    tween.Update(progress < 0 ? 0 : progress);
                    return;
                }
                tween.Update(1);
                if (_target == null) return;
                tween.Stop();
                start += duration;
                if (++_current < _tweens.Length) _tweens[_current].Start(_target);
            }
        }

        static float DurationOf(BaseTween tween)
        {
            var finite = tween as TweenFiniteTime;
            return finite != null ? finite.Duration : 0;
        }
    }
}
