using Hive.TimeUtils;
using Tween;
using UnityEngine;

/// <summary>A plain ITarget that keeps what tweens write.</summary>
public class TestTarget : ITarget
{
    public Vector3 LocalPosition { get; set; }
    public Vector3 Position { get; set; }
    public Vector3 LocalRotation { get; set; }
    public Vector3 Rotation { get; set; }
    public Vector3 Scale { get; set; } = Vector3.one;
    public Color Color { get; set; } = Color.white;
}

/// <summary>A clock with a fixed step, so tween progress per frame is exact.</summary>
public class FixedClock : ITimeManager
{
    public float Step = 0.25f;
    public float GetDeltaTime() { return Step; }
    public float GetFixedDeltaTime() { return Step; }
}
