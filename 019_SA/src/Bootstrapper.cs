/*
 * Drives application startup on a DryIoc-backed Prism bootstrapper. The constructor registers the
 * assembly resolver and splash status and sets the filter deciding which assembly files DryCore
 * catalogs. InitializeShell then wires the global geometry, meshing, CAD and GD&T providers, and
 * InitializeModules discovers and initializes modules, starts the facade and checks the license.
 * Once the license outcome is known, OnLicenseStatusVerified shows the shell on the dispatcher and
 * fires the application events. A shared static timer and token budget animate splash progress
 * between these phases, which start or stop it, and RadPaneGroup targets are mapped to the custom
 * region adapter.
 */
using CommonServiceLocator;
using DryIoc;
using SA.Views;
using Microsoft.Win32;
using NLog;
using GARSALIA.CAD;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Fitting.Geometry.Garrolor;
using GARSALIA.Fitting.Geometry.PrizMetrik;
using GARSALIA.Geometry;
using GARSALIA.Geometry.ExtensionFunctions;
using GARSALIA.GDT;
using GARSALIA.Graphics;
using GARSALIA.Instruments.Interface;
using GARSALIA.Meshing.Reshaper;
using GARSALIA.Optimization;
using GARSALIA.Optimization.ExtremeOptimizationMathProvider;
using GARSALIA.CloudOperations;
using GARSALIA.Logging;
using Prism.Container.DryIoc;
using Prism.Events;
using Prism.Ioc;
using System;
using UI.BusinessLogic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using UI.Settings.Base;
using UI.BusinessLogic.Managers;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using UI.Navigation.Services;
using UI.Settings;
using UI.WpfCore.Injection;
using UI.WpfCore.Services;
using GarsaliaBusiness = UI.BusinessLogic.Inspire;

namespace SA
{
    /// <summary>
    /// Class used to bootstrap the framework. Use this class
    /// to configure Prism type initialization and to control
    /// startup procedure.
    /// </summary>
    /// <seealso cref="UI.WpfCore.Injection.DryBootstrapper{System.Windows.Window}" />
    internal class Bootstrapper : DryBootstrapper<Window>
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(Bootstrapper));

        /// <summary>
        /// The resolver
        /// </summary>
        private readonly IAssemblyResolver _resolver;

        /// <summary>
        /// Occurs when [shell window loaded].
        /// </summary>
        public event EventHandler ShellWindowLoaded = (a, e) => { };

        /// <summary>
        /// Occurs when [license check close splash screen].
        /// </summary>
        public event EventHandler LicenseCheckCloseSplashScreen = (a, e) => { };

        /// <summary>
        /// Initializes a new instance of the <see cref="Bootstrapper"/> class.
        /// </summary>
        /// <param name="status">The splash screen status.</param>
        public Bootstrapper(UI.Interfaces.ISplashScreenStatus status)
        {
            // setup resolver
            _resolver = new AssemblyResolver();
            // The resolver is created before registration, so the delegate returns that same
            // object on every resolve.
            DryCannoli.DryContainer.RegisterDelegate<IAssemblyResolver>(r => _resolver, Reuse.Singleton);
            // The container keeps only a weak reference to the splash status; UpdateStatus checks
            // the resolved status for null before using it.
            DryCannoli.DryContainer.RegisterDelegate<UI.Interfaces.ISplashScreenStatus>(_ => status, Reuse.Singleton, Setup.With(weaklyReferenced: true));

            // Filter applied to each candidate assembly file. Names containing "Test"
            // (case-sensitive) are refused, and the rest pass only if they contain one of the
            // listed fragments or are exactly Inspire.dll ignoring case. Example: UI.Settings.dll
            // passes, UI.Settings.Tests.dll fails on "Test", and Foo.dll fails because it matches
            // no fragment.
            DryCore.Catalogable = file =>
            {
                var filename = Path.GetFileName(file);
                // This check runs first, so a name like "GARSALIA.SomethingPlugin.dll" is rejected
                // before the name matches below are tried.
                if (filename.EndsWith("Plugin.dll", StringComparison.OrdinalIgnoreCase))
                    return false;

                return !filename.Contains("Test") && (filename.Contains("GARSALIA") || filename.Contains("UI.") ||
                filename.Contains("Cannoli") || filename.Contains("WorkSpace.") || filename.Contains("Microsoft") ||
                                    filename.Contains("System") || filename.Equals("Inspire.dll", StringComparison.OrdinalIgnoreCase)
                                    || filename.Contains("HULL.") || filename.Contains("Hull"));
            };

            // Initialization is the last constructor step, after the resolver, the splash status
            // and the catalog filter are all in place.
            DryCore.Initialize();
        }

        /// <summary>
        /// Shared splash-progress timer. UpdateStatus replaces it on every call, and
        /// InitializeModules and OnLicenseStatusVerified stop whichever timer it holds at that
        /// moment.
        /// </summary>
        private static System.Timers.Timer _statusTimer;

        /// <summary>
        /// Initializes the shell.
        /// </summary>
        /// <exception cref="System.Exception">Please register your shell with the container.</exception>
        protected override void InitializeShell()
        {
            // finish splash screen increments
            _ = Task.Run(() =>
            {
                // Runs on a pool task so creating the timer does not hold up shell setup. At 500
                // ms per tick, the 14-token budget lasts 22 ticks, about 11 seconds.
                UpdateStatus(500);
            });

            // The translator is assigned before the unit-test branch because GD&T analysis below
            // receives it through SetTranslationProvider.
            ProviderStubHub.Translator = new BuildingTranslator();
            Task preloadReshaper = null;

            // Under unit tests, GPU setup is skipped and the CAD, cloud, meshing, GD&T and
            // entitlement providers are left unset; the providers assigned after this block are
            // set in both cases.
            if (!Globals.InUnitTest)
            {
                var serviceLocator = IoC.Current.Container;
                var gpuSetup = serviceLocator.GetInstance<IGraphicsProviderController>();
                gpuSetup.DoGPUSetup("Inspire");

                // The meshing factory instance is fetched on a background task, in parallel with
                // the remaining setup. It is waited on at the end of this method, so the property
                // is assigned before InitializeShell returns.
                preloadReshaper = Task.Run(() => ProviderStubHub.MeshingOperations = MeshingOperationsFactoryReshaper.Instance);
                ProviderStubHub.CloudOperations = serviceLocator.GetInstance<ICloudOperations>();
                ProviderStubHub.CADImporter = serviceLocator.GetInstance<ICADImporter>();
                ProviderStubHub.CADAlignment = serviceLocator.GetInstance<ICADAlignment>();
                ProviderStubHub.CADAnalysis = serviceLocator.GetInstance<ICADAnalysis>();
                // GD&T analysis is resolved by the "Selector" key rather than the default
                // registration.
                ProviderStubHub.GDTAnalysis = serviceLocator.GetInstance<IGDTAnalysis>("Selector");
                ProviderStubHub.GDTAnalysis.SetTranslationProvider(ProviderStubHub.Translator);
                ProviderStubHub.Entitlement = new EntitlementManager();
            }

            //Geometry provider sets
            MathProviderFactoryExtremeOptimization xom = new MathProviderFactoryExtremeOptimization();
            // One math factory object serves both the core and the optimization providers.
            GARSALIA.Core.GarsaliaCoreMathProviderFactoryInstance.Instance = xom;
            GARSALIA.Optimization.GarsaliaOptimizationMathProviderFactoryInstance.Instance = xom;
            GeomFitProviderInstance.geomFitProvider = GeomFitProviderFactoryPrizMetrik.GetInstance();
            GeometryMathProviderInstance.geomMathProvider = GeomMathProviderFactoryPrizMetrik.GetInstance();
            FeatureExtractionProviderInstance.featureExtractionProvider = FeatureExtractionProviderFactoryReshaper.GetInstance();
            ProviderStubHub.FeatureExtractionProvider = FeatureExtractionProviderInstance.featureExtractionProvider;
            SurfaceFilteringProviderInstance.SurfaceFilteringProvider = SurfaceFilteringProviderFactoryGarrolor.GetInstance();

            base.InitializeShell();

            var settings = Container.Resolve<MvvmCoreSettings>();
            settings.IsLazyViewModelLoading = false;
            // Blocks until the meshing provider is assigned; the null-conditional covers the
            // unit-test path, where no task was started.
            preloadReshaper?.Wait();
        }

        /// <summary>
        /// Resolves the Newtonsoft.Json assembly from the application directory.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.ResolveEventArgs"/> instance containing the event data.</param>
        /// <returns>The assembly to load</returns>
        private Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            // Any requested name containing "Newtonsoft" gets the Newtonsoft.Json.dll next to the
            // executing assembly, whatever version was asked for. Returning null for other names
            // leaves them to the runtime's normal resolution failure.
            if (args.Name.Contains("Newtonsoft"))
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Newtonsoft.Json.dll";
                return Assembly.LoadFrom(path);
            }
            return null;
        }

        /// <summary>
        /// Remaining splash progress budget. Each timer tick moves 0.65 of it into the splash
        /// status, and whatever is left is added at once when module initialization ends;
        /// OnLicenseStatusVerified refills it to 100.
        /// </summary>
        private static double _availableTokens = 14d;
        /// <summary>
        /// Method used to emulate progress bar increments.
        /// </summary>
        private static void UpdateStatus(double speed = 500)
        {
            // Without a status no timer is created, and _statusTimer keeps whatever timer it held
            // before.
            var status = IoC.Current.Container.GetInstance<UI.Interfaces.ISplashScreenStatus>();
            if (status == null) return;
            _statusTimer = new System.Timers.Timer(speed);
            _statusTimer.AutoReset = true;
            _statusTimer.Elapsed += (sender, args) =>
            {
                // The timer stops itself once the budget reaches zero or below. With 14 tokens
                // that happens on the 22nd tick (14 − 22 × 0.65 = −0.3), having added 14.3 to the
                // status.
                status.Status += .65;
                _availableTokens -= .65;
                if(_availableTokens <= 0)
                {
                    _statusTimer?.Stop();
                    _statusTimer?.Close();
                }
            };
            _statusTimer.Start();
        }

        /// <summary>
        /// Used to initialize Prism modules.
        /// </summary>
        protected override async void InitializeModules()
        {
            // The method is async void, so no caller can observe its failures; every exception is
            // handled here and ends in process exit.
            try
            {
                var domain = AppDomain.CurrentDomain;
                // The resolve handler is attached before the reflection below, which can force
                // dependent assemblies to load.
                domain.AssemblyResolve += MyResolveEventHandler;

                // Only assemblies already loaded whose full name starts with "UI." are scanned.
                // Every concrete type implementing IGarsaliaModule, other than the interface
                // itself, becomes a module.
                var moduleTypes = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a.FullName.StartsWith("UI."))
                    .SelectMany(a => a.GetTypes()
                        .Where(t => t != typeof(UI.Interfaces.UI.IGarsaliaModule) && !t.IsAbstract && t.IsAssignableTo(typeof(UI.Interfaces.UI.IGarsaliaModule))));

                foreach (var mType in moduleTypes)
                {
                    // Each module is registered as a singleton and resolved, and its Initialize is
                    // awaited before the next one starts, so modules initialize one at a time in
                    // enumeration order.
                    Container.Register(mType, Reuse.Singleton);
                    var module = Container.Resolve(mType) as UI.Interfaces.UI.IGarsaliaModule;
                    await module.Initialize();
                }

                var facade = this.Container.Resolve<IFacadeManager>();

                // The facade manager starts only after every module has initialized.
                await facade.Startup();

                var ea = this.Container.Resolve<IEventAggregator>();
                var evt = ea.GetEvent<CloseSplashScreenEvent>();
                // Subscribed before the license check, so the publish in the finally block below
                // raises LicenseCheckCloseSplashScreen.
                evt.Subscribe(_ => { LicenseCheckCloseSplashScreen(this, null); });

                try
                {
                    // An analytics failure is only logged, and startup continues.
                    var analyticsService = this.Container.Resolve<IGarsaliaAnalytics>();
                    analyticsService?.InitializeAnalytics();
                }
                catch (Exception e)
                {
                    logger.Error($"Cannot Initialize Analytic Service.", e);
                }

                bool serviceValidated = false;
                var licenseManager = this.Container.Resolve<ILicensingManager>();
                try
                {
                    // Licensed if the service initializes; otherwise the issue dialog decides. If
                    // initialization throws, the dialog receives the exception instead. The
                    // finally block records the result either way, which stays false if the dialog
                    // itself throws.
                    serviceValidated = licenseManager.InitializeLicenseService()
                        || await licenseManager.ShowLicenseIssueDialog(null);
                }
                catch (Exception e)
                {
                    serviceValidated = await licenseManager.ShowLicenseIssueDialog(e);
                }
                finally
                {
                    GarsaliaBusiness.IsLicensed = serviceValidated;
                    var featureAuthorization = this.Container.Resolve<ILicenseAndAnalyticsWrapper>();
                    // Reports "App/Run" when licensed and "App/Run Viewer Only Mode" when not.
                    featureAuthorization?.SignalFeatureUse("App/Run" + (!GarsaliaBusiness.IsLicensed ? " Viewer Only Mode" : string.Empty));

                    // Publishing closes the splash through the subscription above, and
                    // post-license setup is then queued. Both happen even when the license is not
                    // validated.
                    evt.Publish(null);
                    this.OnLicenseStatusVerified();
                    var appState = ApplicationRuntimeState.Instance;
                    // A startup script runs only when no startup file is given and a script path
                    // is set. The path is cleared afterward, so the script is not picked up again
                    // from this state.
                    if (string.IsNullOrWhiteSpace(appState.StartupFilePath) && !string.IsNullOrWhiteSpace(appState.StartupScriptPath))
                    {
                        var facadeInstance = IoC.Current.Container.GetInstance<IFacade>();
                        var scriptRunner = IoC.Current.Container.GetInstance<IScriptRunner>();
                        if (scriptRunner != null)
                            await scriptRunner.LoadAndRun(appState.StartupScriptPath, facadeInstance);
                        appState.StartupScriptPath = null;
                    }
                }

                // Adds one step of progress once license handling completes.
                IoC.Current.Container.GetInstance<UI.Interfaces.ISplashScreenStatus>().Status += 1;
            }
            catch (Exception e)
            {
                try
                {
                    // Logs the failure, including the inner exception when present, then shows it
                    // to the user on the dispatcher thread.
                    logger.Fatal(e.Message + "\n" + e.StackTrace);
                    string exMsg = e.Message;
                    if (e.InnerException != null)
                    {
                        logger.Fatal($"{e.InnerException}");
                        exMsg += "\n\nAdditional error: " + e.InnerException.Message;
                    }
                    IoC.Current.Container.GetInstance<IDispatcher>().Invoke(() =>
                    {
                        MessageBox.Show($"Unable to initialize Inspire. Please contact support with your log file.\nError Code: {5150}\n\nInternal error: {exMsg}");
                    });
                }
                catch { return; }
                finally
                {
                    // The process exits in this finally block, whether the message box was shown
                    // or an error made the inner catch return.
                    Environment.Exit(999);
                }
            }
            finally
            {
                // Whichever path was taken, the progress timer is stopped and any unspent budget
                // is added to the splash status in one step. Example: if 4.25 tokens remain,
                // Status rises by 4.25; a negative remainder is not added.
                _statusTimer?.Stop();
                _statusTimer?.Close();
                if (_availableTokens >= 0)
                {
                    IoC.Current.Container.GetInstance<UI.Interfaces.ISplashScreenStatus>().Status += _availableTokens;
                }
            }
        }

        /// <summary>
        /// Invokes method to run post-license setup on main thread
        /// </summary>
        private void OnLicenseStatusVerified()
        {
            // Post-license setup is fire-and-forget. A pool task queues the work on the
            // dispatcher, so InitializeModules continues without waiting for the window to show.
            _ = Task.Run(async() =>
            {
                await this.Container.Resolve<UI.Injection.IDispatcher>().BeginInvoke(async () => 
                {
                    // Complete splash screen
                    _availableTokens = 100;
                    // Refills the budget to 100 and restarts the timer at 250 ms per tick. Left
                    // running, it would need 154 ticks, about 38.5 seconds, but it is stopped
                    // further down once the window has loaded.
                    UpdateStatus(250);
                    // Show window
                    var win = this.Shell as Window;
                    win.Show();
                    // Structure temp file for working
                    if (Directory.Exists(Globals.TemporaryFileDirectory))
                    {
                        // The temporary directory is deleted with its contents and recreated, so
                        // each run starts with an empty working folder.
                        Directory.Delete(Globals.TemporaryFileDirectory, true);
                    }
                    Directory.CreateDirectory(Globals.TemporaryFileDirectory);
                    // Passtoy reset
                    if (Directory.Exists(ScanPassToy.PassFolder))
                    {
                        var execName = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly()?.Location ?? String.Empty);
                        // Pass folder files are cleared only when exactly one process with this
                        // executable's name is running, so another open instance keeps its files.
                        if(System.Diagnostics.Process.GetProcessesByName(execName).Length == 1)
                        {
                            var dirPath = ScanPassToy.PassFolder;
                            // delete all files in the folder
                            try
                            {
                                // Only top-level files are deleted. A failure stops the loop at
                                // that file and is ignored, leaving the remaining files in place.
                                Array.ForEach(Directory.GetFiles(dirPath), File.Delete);
                            }
                            catch
                            {
                            }
                        }
                    }
                    this.Container.Resolve<ILicensingManager>().WarnOfUpcomingExpirations();
                    var instance = IoC.Current.Container.GetInstance<IFacade>();
                    // initialize the machine connection
                    await instance.SetupInstrumentation();

                    var notifier = Container.Resolve<IAppProjectNotify>();
                    // Load is fired before Initialized, and both fire before ShellWindowLoaded is
                    // raised.
                    await notifier.FireAppEvent(AppProjectEvent.Load, null);
                    await notifier.FireAppEvent(AppProjectEvent.Initialized, null);

                    ShellWindowLoaded(this, null);

                    // kill the status bar timer
                    _statusTimer?.Stop();
                    _statusTimer?.Close();

                    // The settings check and the getting-started flow run after the timer is
                    // stopped, and AppStartup fires only after both finish.
                    await new SettingsChecker().Run();
                    await new GettingStartedTask().Run();
                    await notifier.FireAppEvent(AppProjectEvent.AppStartup, null);
                });
            });
        }

        /// <summary>
        /// Register any types that bootstrapper has instantiated
        /// </summary>
        protected override void RegisterBootstrapperProvidedTypes()
        {
            // Base registrations are made first; the logger factory and the dispatcher are then
            // added as singletons.
            base.RegisterBootstrapperProvidedTypes();
            var container = Container;
            container.RegisterDelegate<ILogItFactory>(_ => LogItFactory.Instance , Reuse.Singleton);
            Container.Register<UI.Injection.IDispatcher, GarsaliaDispatcher>(Reuse.Singleton);           
            // No facade is active until FacadeManager.Startup registers one; the shell's view models
            // are built before that and resolve these as null (FacadeManager replaces them).
            container.RegisterDelegate<IFacade>(_ => null, Reuse.Singleton, Setup.With(weaklyReferenced: true));
            container.RegisterDelegate<DisplayConverter>(_ => null, Reuse.Singleton, Setup.With(weaklyReferenced: true));
        }

        protected override Prism.Navigation.Regions.RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            try
            {
                var existingMappings = Container.Resolve<Prism.Navigation.Regions.RegionAdapterMappings>();
            }
            catch (System.Exception ex)
            {
            }

            try
            {
                var regionBehaviorFactory = Container.Resolve<Prism.Navigation.Regions.IRegionBehaviorFactory>();
            }
            catch (System.Exception ex)
            {
            }
            try
            {
                var selectorAdapter = Container.Resolve<Prism.Navigation.Regions.SelectorRegionAdapter>();
            }
            catch (System.Exception ex)
            {
            }

            try
            {
                var ItemsControlAdapter = Container.Resolve<Prism.Navigation.Regions.ItemsControlRegionAdapter>();
            }
            catch (System.Exception ex)
            {
            }

            try
            {
                var contentControlAdapter = Container.Resolve<Prism.Navigation.Regions.ContentControlRegionAdapter>();
            }
            catch (System.Exception ex)
            {
            }

            Prism.Navigation.Regions.RegionAdapterMappings regionAdapterMappings;
            try
            {
                // The base class builds the default mappings; any failure there is rethrown and
                // stops startup.
                regionAdapterMappings = base.ConfigureRegionAdapterMappings();
            }
            catch (Exception ex)
            {
                var inner = ex.InnerException;
                throw;
            }

            var hasRegisteredRBF = Container.IsRegistered<Prism.Navigation.Regions.IRegionBehaviorFactory>();
            if (hasRegisteredRBF)
            {
                try
                {
                    var subAdapter = Container.Resolve<Prism.Navigation.Regions.IRegionBehaviorFactory>();
                }                
                catch (System.Exception ex)
                {
                }
            }

            logger.Debug($"[Bootstrapper] ConfigureRegionAdapterMappings: Attempting to resolve RadPaneGroupRegionAdapter");
            // Diagnostic only: writes to the debug log every registration whose service or
            // implementation type name contains "RadPaneGroup".
            var registrations = Container.GetServiceRegistrations().Where(r => r.ServiceType.Name.Contains("RadPaneGroup") || r.ImplementationType?.Name.Contains("RadPaneGroup") == true).ToList();
            logger.Debug($"[Bootstrapper] Found {registrations.Count} RadPaneGroup-related registrations");
            foreach (var reg in registrations)
            {
                logger.Debug($"[Bootstrapper]   ServiceType={reg.ServiceType.FullName}, ImplType={reg.ImplementationType?.FullName}");
            }

            // Resolve the RadPaneGroup adapter
            RadPaneGroupRegionAdapter radPaneGroupAdapter = null;
            try
            {
                // A failure to resolve the adapter is logged with the full exception and rethrown,
                // so no mapping is ever added without it.
                radPaneGroupAdapter = Container.Resolve<RadPaneGroupRegionAdapter>();
            }
            catch (Exception ex)
            {
                var inner = ex.InnerException;
                logger.Error($"[Bootstrapper] ERROR resolving RadPaneGroupRegionAdapter: {ex}");
                throw;
            }

            // Register RadPaneGroup adapter
            regionAdapterMappings.RegisterMapping(typeof(Telerik.Windows.Controls.RadPaneGroup), radPaneGroupAdapter);

            // The returned mappings now route RadPaneGroup targets to the custom adapter.
            return regionAdapterMappings;
        }

        /// <summary>
        /// Creates the container extension.
        /// </summary>
        /// <returns></returns>
        protected override IContainerExtension CreateContainerExtension()
        {
            // Prism's container extension wraps the bootstrapper's own container, so Prism and the
            // bootstrapper resolve from the same registrations.
            return new DryIocContainerExtension(Container);
        }
    }
}
