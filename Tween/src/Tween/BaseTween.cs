using System;

namespace Tween
{
    /// <summary>
    /// Base abstract class for all tweening.
    /// </summary>
    public abstract class BaseTween
    {
        /// <summary>
        /// The contained target, null until associated.
        /// </summary>
        protected ITarget _target;
        /// <summary>
        /// Gets the contained target, null until associated.
        /// </summary>
        public ITarget Target
        {
            get { return _target; }
        }

        /// <summary>
        /// A tag for tween classification purposes.
        /// </summary>
        public int Tag = 0x7FFFFFFF;
        /// <summary>
        /// Is this tween done?
        /// </summary>
        public virtual bool Done
        {
            // The base class counts as finished immediately unless a subclass overrides this.
            get { return true; }
        }

        /// <summary>
        /// Start a tween on the specified target
        /// </summary>
        /// <param name="target">Specified target the tween is working with</param>
        protected internal virtual void Start(ITarget target)
        {
            // Start and Stop bracket the target association, and Target is null outside them.
            _target = target;
        }

        /// <summary>
        /// Stops the tweening target.
        /// </summary>
        protected internal virtual void Stop()
        {
            // Clears the target so the tween keeps no reference after stopping.
            _target = null;
        }

        /// <summary>
        /// Advances by dt. Subclasses turn dt into the progress factor passed to Update.
        /// </summary>
        internal abstract void Step(float dt);

        /// <summary>
        /// Indirectly called via Step. 
        /// Does the actual update of tween by progressing it manually by a certain progress factor. 
        /// This method must be overridden in subclasses
        /// </summary>
        /// <param name="f">Progress factor, floating point value between 0 and 1.</param>
        protected internal abstract void Update(float f);
    }
}
