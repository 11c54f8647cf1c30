using System;
using System.Collections.Generic;
using Hive.Singletons;

namespace Hive
{
    /// <summary>
    /// The framework's root object: the host built by CreateHost starts the extensions and raises
    /// Launch; the engine's application pause reaches Pause and Resume.
    /// </summary>
    public class HiveFoundation : UnitySingleton<HiveFoundation>
    {
        /// <summary>
        /// True once a host has run; destroying the foundation clears it.
        /// </summary>
        private static bool _started;

        public event Action Launch;
        public event Action Pause;
        public event Action Resume;

        public static HiveHostBuilder CreateHost()
        {
            return new HiveHostBuilder();
        }

        /// <summary>
        /// Throws until a host has been built and run.
        /// </summary>
        public static void AssertStarted()
        {
            if (!_started)
                throw new InvalidOperationException("HiveFoundation is not started: build and run a host first.");
        }

        internal void Run()
        {
            _started = true;
            if (Launch != null) Launch();
        }

        private void OnApplicationPause(bool paused)
        {
            if (!_started) return;
            var handler = paused ? Pause : Resume;
            if (handler != null) handler();
        }

        private void OnDestroy()
        {
            _started = false;
        }
    }

    /// <summary>
    /// Collects the extensions (each module adds its own with an Add… extension method) and runs
    /// them in the order they were added.
    /// </summary>
    public class HiveHostBuilder
    {
        private readonly List<Action> _extensions = new List<Action>();

        public HiveHostBuilder AddExtension(Action start)
        {
            _extensions.Add(start);
            return this;
        }

        public void BuildAndRun()
        {
            var foundation = HiveFoundation.Instance;
            foreach (var start in _extensions) start();
            foundation.Run();
        }
    }
}
