namespace Tween
{
    /// <summary>
    /// Runs its tweens together over the longest duration; being an interval, it can be eased.
    /// </summary>
    public class Union : TweenInterval
    {
        readonly TweenFiniteTime[] _tweens;

        public Union(params TweenFiniteTime[] tweens)
            : base(LongestDuration(tweens))
        {
            _tweens = tweens;
        }

        static float LongestDuration(TweenFiniteTime[] tweens)
        {
            float longest = 0;
            foreach (var tween in tweens)
            {
                if (tween.Duration > longest) longest = tween.Duration;
            }
            return longest;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);
            foreach (var tween in _tweens) tween.Start(target);
        }

        protected internal override void Stop()
        {
            foreach (var tween in _tweens) tween.Stop();
            base.Stop();
        }

        protected internal override void Update(float f)
        {
            // Each tween sees its own progress: a 0.3 s tween in a 0.6 s union is finished at 0.5.
            foreach (var tween in _tweens)
            {
                float progress = tween.Duration <= 0 ? 1 : f * _duration / tween.Duration;
                tween.Update(progress > 1 ? 1 : progress);
            }
        }
    }
}
