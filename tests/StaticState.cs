using System;
using System.Reflection;

/// <summary>
/// Clears the static singletons that outlive the engine's objects, so each test starts afresh.
/// </summary>
public static class StaticState
{
    public static void Reset()
    {
        Clear("Tween.TweenCurvesCollection, Tween", "_instance");
        Clear("Hive.NativeToasts.ToastsManager, Tween", "_instance");
        Clear("Hive.NativeDialogs.RateDialog, Tween", "_instance");
    }

    /// <summary>Sets a static field back to its type's default value.</summary>
    public static void Clear(string typeName, string field) { Clear(Type.GetType(typeName, true), field); }

    public static void Clear(Type type, string field)
    {
        var info = type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        info.SetValue(null, info.FieldType.IsValueType ? Activator.CreateInstance(info.FieldType) : null);
    }
}
