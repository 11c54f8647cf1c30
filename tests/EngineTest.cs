using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine (no objects, time 0, online) with its own data folder; the
/// game's static state is cleared by StaticState.Reset. Exceptions the engine logged fail the test.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly List<string> Logs = new List<string>();
    private readonly List<string> _exceptions = new List<string>();
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        EngineLoop.Reset();
        StaticState.Reset();
        EngineLoop.PrintLog = false;
        EngineLoop.PersistentDataPath = DataPath;
        Application.logMessageReceived += OnLog;
    }

    private void OnLog(string message, string stackTrace, LogType type)
    {
        Logs.Add(message);
        if (type == LogType.Exception) _exceptions.Add(message);
    }

    /// <summary>Runs frames for the given seconds of game time.</summary>
    protected static void Wait(float seconds) { EngineLoop.Run(seconds); }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        EngineLoop.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        Assert.Empty(_exceptions);
    }
}
