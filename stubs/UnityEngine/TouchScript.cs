// Stand-in for the TouchScript plug-in: tap gestures, and the way a host taps an object (the
// touch screen itself is not here).
using System;
using TouchScript.Gestures;
using UnityEngine;

namespace TouchScript
{
    public static class TouchManager
    {
        /// <summary>While false, taps reach nothing.</summary>
        public static bool Enabled = true;

        /// <summary>A finger taps the object: its active tap gestures recognise it.</summary>
        public static bool Tap(GameObject target)
        {
            if (!Enabled || target == null || !target.activeInHierarchy) return false;
            bool tapped = false;
            foreach (var gesture in target.GetComponents<TapGesture>())
            {
                if (!gesture.enabled) continue;
                gesture.Recognize();
                tapped = true;
            }
            return tapped;
        }
    }
}

namespace TouchScript.Gestures
{
    public class GestureStateChangeEventArgs : EventArgs
    {
        public GestureStateChangeEventArgs(Gesture.GestureState state, Gesture.GestureState previousState)
        {
            State = state;
            PreviousState = previousState;
        }

        public Gesture.GestureState State { get; }
        public Gesture.GestureState PreviousState { get; }
    }

    public class Gesture : MonoBehaviour
    {
        public enum GestureState { Possible, Began, Changed, Ended, Cancelled, Failed }

        public GestureState State { get; private set; }

        public event EventHandler<GestureStateChangeEventArgs> StateChanged;

        protected void SetState(GestureState state)
        {
            var previous = State;
            State = state;
            var handler = StateChanged;
            if (handler != null) handler(this, new GestureStateChangeEventArgs(state, previous));
        }

        /// <summary>
        /// Recognition here is a direct call: it raises StateChanged once, with Ended, and then
        /// sets State back to Possible without raising the event, whereas TouchScript recognises a
        /// tap from the touch points the gesture receives.
        /// </summary>
        internal virtual void Recognize()
        {
            SetState(GestureState.Ended);
            State = GestureState.Possible;
        }
    }

    public class TapGesture : Gesture
    {
        public event EventHandler<EventArgs> Tapped;

        internal override void Recognize()
        {
            base.Recognize();
            var handler = Tapped;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
