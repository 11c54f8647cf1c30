using System.Collections.Generic;
using Hive.TimeUtils;
using UnityEngine;

namespace Tween
{
    /// <summary>
    /// Runs tweens on targets: every frame each running tween is stepped by the time manager's delta
    /// time, and the ones that are Done are stopped and dropped. Tweens may start or stop others
    /// from their callbacks.
    /// </summary>
    public class ActionManager : MonoBehaviour
    {
        class Running
        {
            public ITarget Target;
            public BaseTween Tween;
        }

        readonly List<Running> _running = new List<Running>();

        /// <summary>
        /// The clock the tweens run on; BaseTimeManager when none is given.
        /// </summary>
        public ITimeManager TimeManager;

        public void AddAction(ITarget target, BaseTween tween)
        {
            tween.Start(target);
            _running.Add(new Running { Target = target, Tween = tween });
        }

        public void RemoveAction(ITarget target, BaseTween tween)
        {
            Remove(r => r.Target == target && r.Tween == tween);
        }

        public void RemoveAction(ITarget target, int tag)
        {
            Remove(r => r.Target == target && r.Tween.Tag == tag);
        }

        public void RemoveTarget(ITarget target)
        {
            Remove(r => r.Target == target);
        }

        void Remove(System.Predicate<Running> match)
        {
            foreach (var running in _running.FindAll(match))
            {
                _running.Remove(running);
                running.Tween.Stop();
            }
        }

        void Update()
        {
            float dt = (TimeManager ?? BaseTimeManager.Instance).GetDeltaTime();
            foreach (var running in _running.ToArray())
            {
                if (!_running.Contains(running)) continue;
                running.Tween.Step(dt);
                if (running.Tween.Done && _running.Remove(running)) running.Tween.Stop();
            }
        }
    }
}
