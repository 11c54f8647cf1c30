using System;
using Tween;

namespace Tween
{
    /** Generic action that implements the invoke method (calls a delegate method) */
    public abstract class InvokeBase : TweenInstant
    {
        /// <summary>
        /// Holds three states: 1 means reusable, 0 means not yet run, and -1 means a one-shot tween
        /// has already fired and will be skipped from then on.
        /// </summary>
        int _invoked;

        /** Invoke the delegate. This is the method you should override. */
        protected abstract void Invoke();

        /** Constructor. reusable sets whether the tween can be executed more than once. */
        protected InvokeBase(bool reusable)
        {
            // A reusable tween starts at 1 and never leaves it, so Invoked stays false for it and
            // it fires on every update.
            _invoked = reusable ? 1 : 0;
        }

        /** Returns true if the tween has already been invokes (if reusable==false) */
        public bool Invoked { get { return _invoked < 0; } }

        /** Returns true if the tween is reusable (more than one invocations) */
        public bool Reusable { get { return _invoked == 1; } }

        /** Called internally. You shouldn't need to call this method. */
        protected internal override void Update(float f)
        {
            // Once a one-shot tween has fired, any further update does nothing, even if the tween
            // is started again.
            if (_invoked < 0) return;

            Invoke();

            // Only the one-shot state (0) moves to -1; the reusable state (1) is left as it is, so
            // the tween can fire again.
            if (_invoked == 0) _invoked = -1;
        }
    }

    public class InvokeDelegate : InvokeBase
    {
        TweenDelegate _delegate;

        public InvokeDelegate(TweenDelegate d, bool reusable = false)
            : base(reusable)
        {
            _delegate = d;
        }

        protected override void Invoke()
        {
            // A null delegate is skipped, so the tween still counts as invoked but calls nothing.
            if (_delegate != null) _delegate(_target);
        }
    }

    public class InvokeAction : InvokeBase
    {
        Action _action;

        public InvokeAction(Action action, bool reusable = false)
            : base(reusable)
        {
            _action = action;
        }

        protected override void Invoke()
        {
            if (_action != null) _action();
        }
    }

    public class InvokeAction<T> : InvokeBase
    {
        Action<T> _action;
        T _val;

        /// <summary>
        /// The value is captured here and passed unchanged on every invocation.
        /// </summary>
        public InvokeAction(Action<T> action, T val, bool reusable = false)
            : base(reusable)
        {
            _action = action;
            _val = val;
        }

        protected override void Invoke()
        {
            if (_action != null) _action(_val);
        }
    }

    public class InvokeEventHandler : InvokeBase
    {
        EventHandler _delegate;
        EventArgs _args;
        object _sender;

        public InvokeEventHandler(EventHandler hdl, Object sender, EventArgs args, bool reusable = false)
            : base(reusable)
        {
            _delegate = hdl;
            _args = args;
            _sender = sender;
        }

        protected override void Invoke()
        {
            if (_delegate != null) _delegate(_sender, _args);
        }
    }
}
