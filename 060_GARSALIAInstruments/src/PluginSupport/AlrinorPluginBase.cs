/*
 * Shared base for instrument plugins that host a third-party library whose assemblies and windows
 * are named with an LMF prefix. Its static constructor runs once before first use of the type. It
 * sets the default units profile, hooks assembly resolution and patches every BuildServiceProvider
 * overload so logging is added to each service collection. It also registers the LMF core whenever
 * the LMF connection assembly is or becomes loaded, and gives LMF windows a foreground brush. Each
 * instance lazily owns a dedicated event dispatcher thread, which subclasses stop through
 * RestoreContext or ShutdownEventDispatcher.
 */
using HarmonyLib;
using Microsoft.Extensions.DependencyInjection;
using GARSALIA.Core;
using GARSALIA.Logging;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace GARSALIA.Instruments.PluginSupport
{
    public abstract class AlrinorPluginBase : InstrumentPluginBase
    {
        private static readonly ILogIt _log = LogItFactory.Instance.GetLogger(nameof(AlrinorPluginBase));
        static AlrinorPluginBase()
        {
            DefaultAlrinorUnitsProfile = new UnitsProfile(UnitOfLength.UnitType.Meters, UnitOfAngle.UnitType.Degrees, UnitOfPressure.UnitType.Millibar,
                                                        UnitOfTemperature.UnitType.Celsius, UnitOfTime.UnitType.Seconds);

            // A request for System.ServiceModel is answered with this plugin's own assembly.
            // XmlSerializers lookups are declined without logging, and any other unresolved name
            // is logged at debug level and then declined by returning null.
            AppDomain.CurrentDomain.AssemblyResolve += (object? sender, ResolveEventArgs args) =>
            {
                var name = new AssemblyName(args.Name);

                if (name.Name == "System.ServiceModel")
                {
                    return typeof(AlrinorPluginBase).Assembly; // just need a reference
                }
                if (name.Name?.EndsWith(".XmlSerializers") ?? false)
                {
                    return null;
                }
                _log.Debug($"[LMF AssemblyResolve] unresolved: {args.Name} (requested by {args.RequestingAssembly?.GetName().Name ?? "unknown"})");
                return null;
            };

            PatchBuildServiceProviderToAddLogging();

            // The load hook is attached before the already-loaded assemblies are scanned, so the
            // connection assembly is registered whether it loaded before or after this point.
            AppDomain.CurrentDomain.AssemblyLoad += (sender, args) =>
            {
                if (args.LoadedAssembly.GetName().Name == "LMF.Tracker.Connection")
                    TryRegisterLmfCore(args.LoadedAssembly);
            };
            var loadedLmf = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "LMF.Tracker.Connection");
            if (loadedLmf is not null)
                TryRegisterLmfCore(loadedLmf);

            // This handler sees every Window loaded in the process, not only windows this plugin
            // opens; OnThirdPartyWindowLoaded filters them by namespace.
            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler(OnThirdPartyWindowLoaded));
        }

        private static void PatchBuildServiceProviderToAddLogging()
        {
            // Any failure while patching is swallowed, and the host carries on without the logging
            // prefix.
            try
            {
                var harmony = new Harmony("GARSALIA.Instruments.LmfLoggingFix");
                var prefix = new HarmonyMethod(typeof(BuildServiceProviderLoggingPatch)
                    .GetMethod(nameof(BuildServiceProviderLoggingPatch.Prefix), BindingFlags.Public | BindingFlags.Static));

                // Each public static overload named BuildServiceProvider gets the same prefix, so
                // AddLogging runs on the collection before a provider is built from it.
                foreach (var method in typeof(ServiceCollectionContainerBuilderExtensions)
                    .GetMethods(BindingFlags.Public | BindingFlags.Static)
                    .Where(m => m.Name == "BuildServiceProvider"))
                {
                    harmony.Patch(method, prefix: prefix);
                }
            }
            catch
            {
            }
        }

        private static void TryRegisterLmfCore(Assembly lmfAssembly)
        {
            try
            {
                var type = lmfAssembly.GetType("LMF.Tracker.LmfCoreInitialization");
                // Register is looked up by name and invoked on a fresh instance. A missing type or
                // method makes the chain yield null and nothing runs, and exceptions from Register
                // are swallowed.
                type?.GetMethod("Register")?.Invoke(Activator.CreateInstance(type), null);
            }
            catch
            {
            }
        }

        private static void OnThirdPartyWindowLoaded(object sender, RoutedEventArgs e)
        {
            // LMF UIs bind their text foreground to the host's PrimaryForegroundBrush,
            // absent inside the embedded Tracker (idle would otherwise be white-on-white).
            if (sender is Window window && window.GetType().Namespace?.StartsWith("LMF") == true)
            {
                // The brush goes into that window's own resources, so only that window is
                // affected.
                window.Resources["PrimaryForegroundBrush"] = Brushes.Black;
            }
        }

        protected static UnitsProfile DefaultAlrinorUnitsProfile { get; }

        protected AlrinorPluginBase(UnitsProfile unitsProfile) : base(unitsProfile)
        {
        }

        private readonly object _eventDispatcherLock = new object();
        private PluginDispatcherThread? _eventDispatcherThread;

        /// <summary>
        /// The thread is created on first access under the lock, so concurrent callers share one
        /// thread; after ShutdownEventDispatcher, the next access starts a new one.
        /// </summary>
        protected Dispatcher EventDispatcher
        {
            get
            {
                lock (_eventDispatcherLock)
                {
                    if (_eventDispatcherThread is null)
                    {
                        _eventDispatcherThread = new PluginDispatcherThread(
                            GetType().Name + ".EventDispatcher",
                            OnEventDispatcherException);
                    }
                    return _eventDispatcherThread.Dispatcher;
                }
            }
        }

        /// <summary>
        /// Runs on the dispatcher thread, not the caller's. It logs the full exception but shows
        /// only its message as an error in the HUD.
        /// </summary>
        private void OnEventDispatcherException(Exception ex)
        {
            _log.Error($"{GetType().Name}: unhandled exception on LMF event dispatcher thread: {ex}");
            SendHudStatusMessage(hudStatusType.error, ex.Message);
        }
        /// <summary>
        /// Puts back a previously captured synchronization context, skipping a null one, and
        /// optionally stops the event dispatcher thread.
        /// </summary>
        protected void RestoreContext(SynchronizationContext? originalContext, bool shutdownAlso)
        {
            if (originalContext is not null)
            {
                AsyncOperationManager.SynchronizationContext = originalContext;
            }
            if (shutdownAlso)
            {
                ShutdownEventDispatcher();
            }
        }
        /// <summary>
        /// Clearing the field under the same lock as EventDispatcher lets a later access build a
        /// fresh thread instead of returning a shut-down dispatcher.
        /// </summary>
        protected void ShutdownEventDispatcher()
        {
            lock (_eventDispatcherLock)
            {
                _eventDispatcherThread?.Dispose();
                _eventDispatcherThread = null;
            }
        }
        /// <summary>
        /// Example: baseName "Tracker" and index 2 give "Trackersimulator#2"; no separator is
        /// inserted.
        /// </summary>
        protected static string GetNextSimulatorName(string baseName, int index)
        {
            return $"{baseName}simulator#{index}";
        }
    }

    // Harmony prefix that adds logging services to each service collection before a provider is built from it.
    internal static class BuildServiceProviderLoggingPatch
    {
        /// <summary>
        /// Harmony binds this parameter by name to the patched method's services argument; a null
        /// collection is left untouched.
        /// </summary>
        public static void Prefix(IServiceCollection? services)
        {
            services?.AddLogging();
        }
    }
}
