using UnityEngine;

namespace Tween
{
    /// <summary>
    /// What a tween animates. Rotations are Euler angles.
    /// </summary>
    public interface ITarget
    {
        Vector3 LocalPosition { get; set; }
        Vector3 Position { get; set; }
        Vector3 LocalRotation { get; set; }
        Vector3 Rotation { get; set; }
        Vector3 Scale { get; set; }
        Color Color { get; set; }
    }

    /// <summary>
    /// Called by InvokeDelegate with the target the tween runs on.
    /// </summary>
    public delegate void TweenDelegate(ITarget target);
}
