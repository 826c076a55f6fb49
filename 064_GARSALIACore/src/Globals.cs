using System.IO;

namespace GARSALIA.Core
{
    /// <summary>
    /// Process-wide settings and shared services: unit-test detection, settings and temp folders,
    /// the culture change event, a shared random source and common constants.
    /// </summary>
    public static class Globals
    {
        private static readonly string _appFolderName = "GARSALIA";

        /// <summary>
        /// True when running under a test host; detected at start-up and settable by tests.
        /// </summary>
        public static bool InUnitTest { get; set; } = AppDomain.CurrentDomain.GetAssemblies()
            .Any(a => a.GetName().Name is { } n && (n.StartsWith("xunit", StringComparison.OrdinalIgnoreCase)
                                                    || n.StartsWith("testhost", StringComparison.OrdinalIgnoreCase)
                                                    || n.StartsWith("nunit", StringComparison.OrdinalIgnoreCase)
                                                    || n.StartsWith("Microsoft.VisualStudio.TestPlatform", StringComparison.OrdinalIgnoreCase)));

        /// <summary>
        /// Folder for application settings files (%APPDATA%\ZenmeRen\Inspire\Settings, the folder the options
        /// dialog's "Delete all settings" clears); created on first use.
        /// </summary>
        public static string SettingsFilePath
        {
            get
            {
                var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ZenmeRen", "Inspire", "Settings");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Folder for temporary files of this process (cleared at start-up by the bootstrapper).</summary>
        public static string TemporaryFileDirectory { get; } = Path.Combine(Path.GetTempPath(), _appFolderName);

        /// <summary>Raised after the application culture has changed; the argument is the new CultureInfo.</summary>
        public static CultureChangeNotifier CultureChangedEvent { get; } = new CultureChangeNotifier();

        /// <summary>Shared thread-safe random source.</summary>
        public static RandomSource Rand { get; } = new RandomSource();

        /// <summary>Angular tolerance in degrees below which two directions count as equal.</summary>
        public const double AngularToleranceDeg = 1e-4;

        /// <summary>Square root of 3.</summary>
        public static readonly double Root3 = Math.Sqrt(3.0);

        /// <summary>
        /// Thread-safe random numbers in ranges.
        /// </summary>
        public sealed class RandomSource
        {
            /// <summary>Uniform double in [0, max).</summary>
            public double GetDouble(double max) => GetDouble(0.0, max);

            /// <summary>Uniform double in [min, max).</summary>
            public double GetDouble(double min, double max) => min + Random.Shared.NextDouble() * (max - min);

            /// <summary>Uniform int in [min, max).</summary>
            public int GetInt(int min, int max) => Random.Shared.Next(min, max);
        }

        /// <summary>
        /// The culture change notification: listeners register for a stage; a fire notifies all
        /// listeners of that stage and of every later one, stage by stage, passing the new CultureInfo.
        /// </summary>
        public sealed class CultureChangeNotifier
        {
            private readonly List<KeyValuePair<CultureEvents, Action<object>>> _handlers = new List<KeyValuePair<CultureEvents, Action<object>>>();
            private readonly object _lock = new object();

            /// <summary>Registers a listener for a stage; disposing the returned token unregisters it.</summary>
            public IDisposable Register(CultureEvents stage, Action<object> handler)
            {
                var entry = new KeyValuePair<CultureEvents, Action<object>>(stage, handler);
                lock (_lock)
                {
                    _handlers.Add(entry);
                }
                return IDisposableExtensions.AsDisposable(() =>
                {
                    lock (_lock)
                    {
                        _handlers.Remove(entry);
                    }
                });
            }

            /// <summary>Notifies the listeners of the given stage and all later stages, in stage order.</summary>
            public void Fire(CultureEvents fromStage, object culture)
            {
                List<Action<object>> handlers;
                lock (_lock)
                {
                    handlers = _handlers.Where(h => h.Key >= fromStage).OrderBy(h => h.Key).Select(h => h.Value).ToList();
                }
                foreach (var handler in handlers)
                {
                    handler(culture);
                }
            }
        }
    }
}
