using System;
using UnityEngine;

namespace Tween
{
    /// <summary>
    /// Destroys target gameobject in specified delay. 
    /// After object is destroyed, further updates of tween chain will be ignored.
    /// </summary>
    public class DestroyObject : TweenInstant
    {
        private UnityEngine.Object _obj;
        private float _delay;

        /// <param name="obj">The unity object to destroy in the specified delay</param>
        /// <param name="delay">The specified delay. The default value for delay is 0.</param>
        public DestroyObject(UnityEngine.Object obj, float delay = 0)
        {
            _obj = obj;
            _delay = delay;
        }

        /// <summary>
        /// Runs once: _obj is cleared after scheduling, so later steps do nothing. The parameter is
        /// progress, which TweenInstant.Step always sets to 1.
        /// </summary>
        protected internal override void Update(float f)
        {
            // Unity's null check also treats destroyed objects as null.
            if (_obj != null)
            {
                // A non-positive delay destroys the object at the end of the current frame.
                if (_delay <= 0f)
                {
                    UnityEngine.Object.Destroy(_obj);
                }
                else
                {
                    UnityEngine.Object.Destroy(_obj, _delay);
                }
                _obj = null;
            }
        }
    }
}
