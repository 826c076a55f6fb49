/*
 * Starts the WPF application: it reads command-line switches, shows a splash window on its own STA
 * thread, applies the saved culture, loads selected DLLs from the program folder, and builds the
 * bootstrapper on a thread-pool task while the UI thread handles an optional settings reset. The
 * shared _loadStatus object carries progress from each stage to the splash window through
 * delegates that the splash thread assigns. OnStartup blocks on a ManualResetEventSlim until the
 * bootstrapper task finishes, then runs the bootstrapper and closes the splash once the shell
 * window loads. Faults from the dispatcher, the AppDomain, the task scheduler and WinForms are all
 * routed into CatchUnhandledException, which logs them and may show an error toast.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using CommonServiceLocator;

using NLog;

using GARSALIA.Core;
using GARSALIA.Logging;

using Prism.Events;

using SA.Views;

using Telerik.Windows.Automation.Peers;
using Telerik.Windows.Controls;

using UI.BusinessLogic;
using UI.BusinessLogic.ModelObjects;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Injection;
using UI.Interfaces;
using UI.Licensing;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using UI.WpfCore.Localization.Engine;
using UI.WpfCore.Localization.Providers;

namespace SA {
public partial class App : Application {
     #region Fields
     /// <summary>
     /// Logger used by both the static and the instance methods here.
     /// </summary>
     private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("App.xaml");

     /// <summary>
     /// Reentrancy guard for CatchUnhandledException. It is set while a fault is being reported, so
     /// a fault raised during reporting is only traced, and it is cleared again in finally.
     /// </summary>
     private bool _isHandlingFatalException;
     /// <summary>
     /// Progress state shared by the UI thread, the bootstrapper task and the splash thread; its
     /// UpdateProgress and SetInitializeString delegates are assigned on the splash thread.
     /// </summary>
     private readonly ViewModel.LoadStatusObject _loadStatus = new ViewModel.LoadStatusObject();
     #endregion Fields

     #region Methods
     /// <summary>
     /// Loads by path each DLL next to the executing assembly whose file name starts with one of
     /// five prefixes, skipping two named files. Each successful load adds 0.3 to the status, so
     /// ten matching files that all load add 3. A failed load is logged at Info level and skipped,
     /// so one bad file does not stop startup.
     /// </summary>
     private static void ReadAvailableAssemblies(ViewModel.LoadStatusObject status) {
          // first load all my .dll's
          var directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
          var directoryFilter = Directory.GetFiles(directory, "*.dll");
          foreach (var currentFile in directoryFilter) {
               // look for "special" dll files
               var fileName = Path.GetFileName(currentFile);
               // StartsWith here is case-sensitive, so a file named "ui.x.dll" would not match the
               // "UI" prefix.
               if (fileName.StartsWith("GARSALIA") || fileName.StartsWith("UI") || fileName.StartsWith("protobuf-net.Core") ||
                   fileName.StartsWith("IN") || fileName.StartsWith("WORKSPACE")) {
                    // dont' load superfluous audio wasapi
                    if (fileName == "GARSALIA.Audio.WASAPIProvider.dll" || fileName == "GARSALIA.Graphics.NVAPI.dll")
                         continue;
                    try {
                         // LoadFrom places these assemblies in the AppDomain before the
                         // bootstrapper is built, so they already appear in
                         // AppDomain.GetAssemblies.
                         Assembly.LoadFrom(currentFile);
                         status.Status += .3;
                    } catch (Exception e) {
                         logger.Info("Couldn't load assembly " + fileName + " --- " + e);
                    }
               }
          }
     }
     /// <summary>
     /// The order of steps matters. Arguments are parsed before any window opens, so /h or /? can
     /// end the process first. The splash thread starts before the slow work. The culture is set
     /// before localized strings are read. Fault handlers are attached before the UI thread waits
     /// on the bootstrapper.
     /// </summary>
     protected override void OnStartup(StartupEventArgs e) {
          //Fixes encoding 
          Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

          // ParseStartupArgs returns false only for the help switch, and that ends the process
          // with exit code 0.
          if (!ParseStartupArgs(e))
               Environment.Exit(0);

#region Starts up a one-time (synchronously-blocking) temporary window to handle initialization
          // Set to true by the ShellWindowLoaded handler; the splash thread reads it once, before
          // it shows its window.
          var loaded = false;

          SA.Views.SplashScreenView tempWindow = null;
          // Read in the catch block below to reach the splash window and its dispatcher.
          WeakReference tempWindowRef = null;
          // Create a reference to the dispatcher also, for optimizing
          // cross-thread invoke requests
          WeakReference tempWindowDispatcher = null;

          // Start splash screen thread.
          Thread splashThread = new Thread(delegate() {
               tempWindow = new SplashScreenView();
               tempWindowRef = new WeakReference(tempWindow);
               // The splash thread's own dispatcher, captured so the failure path can show a
               // message box on that thread.
               tempWindowDispatcher = new WeakReference(Dispatcher.CurrentDispatcher);

               // Wires _loadStatus to the splash window's progress value and status text.
               _loadStatus.UpdateProgress = val => tempWindow.ProgressValue = val;
               _loadStatus.SetInitializeString = stg => tempWindow.ProgressString = stg;

               if (!loaded) {
                    tempWindow.Show();
               }
               // Runs a message loop on this thread, so the splash stays responsive while the UI
               // thread is blocked; the call returns only when that dispatcher shuts down.
               Dispatcher.Run();
          });
          _loadStatus.Status += 1;

          // Ensure splash screen thread is COM initialized
          splashThread.SetApartmentState(ApartmentState.STA);
          // A foreground thread, so the process stays alive while its dispatcher loop runs.
          splashThread.IsBackground = false;
          splashThread.Start();
#endregion

          // With OutputMissingKeys on, a missing resource key raises MissingKeyEvent, and the
          // handler logs that key as an error.
          ResxLocalizationProvider.LocalizeDictionary.OutputMissingKeys = true;
          ResxLocalizationProvider.LocalizeDictionary.MissingKeyEvent += (s, e1) => LogItFactory.Instance.GetLogger("App").Error("Incorrect key " + e1.Key + " in binding for localization.");

          // The saved culture is applied to the localization dictionary, to the thread cultures
          // and to the Telerik default, so Strings.Initializing below resolves in that culture.
          ResxLocalizationProvider.LocalizeDictionary.SetCultureCommand.Execute(OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture);

          _loadStatus.Status += 5;
          CultureInfo.CurrentCulture = OverwriteSettingsProfile<CultureSettings>.Instance.Current;
          CultureInfo.CurrentUICulture = OverwriteSettingsProfile<CultureSettings>.Instance.Current;
          LocalizationManager.DefaultCulture = OverwriteSettingsProfile<CultureSettings>.Instance.Current;
          _loadStatus.InitializeString = Strings.Initializing;
          _loadStatus.Status += 1;

          ReadAvailableAssemblies(_loadStatus);

          // Development flag that adds a 30-second delay after the assemblies load, which keeps
          // the splash on screen.
          if(DevFlags.Check(DevFlags.Flags.SlowInitialLoad))
               Thread.Sleep(30000);

          AutomationManager.AutomationMode = AutomationMode.Disabled;

          #region exception handling

          // Top-level unhandled exceptions on the UI thread
          DispatcherUnhandledException += OnDispatcherUnhandledException;

          // Second-level Catches / backup
          AppDomain.CurrentDomain.UnhandledException              += (s, a) => CatchUnhandledException(a, "AppDomain.UnhandledException");
          // Task and WinForms faults are wrapped with IsTerminating set to false, so
          // CatchUnhandledException does not flush the log for them.
          TaskScheduler.UnobservedTaskException                   += (s, a) => CatchUnhandledException(new UnhandledExceptionEventArgs(a.Exception, false), "TaskScheduler.UnobservedTaskException");
          System.Windows.Forms.Application.ThreadException       += (s, a) => CatchUnhandledException(new UnhandledExceptionEventArgs(a.Exception, false), "WinForms.ThreadException");

          #endregion

          #region Bootstrap

          // Assigned by the background task. It stays null if construction throws, and then
          // startup exits with code 4.
          Bootstrapper bs = null;

          // Signalled in the task's finally block, so the wait below ends whether construction
          // succeeded or failed.
          var bootstrapperWaiter = new ManualResetEventSlim(false);
          // The bootstrapper is built off the UI thread while the UI thread checks for the
          // settings reset below.
          Task.Run(
               () => {
                    try {
                         bs = new Bootstrapper(_loadStatus);
                         _loadStatus.Status += 4;
                    } catch (ReflectionTypeLoadException rexc) {
                         // A type-load failure reports code 5125 and logs every loader exception;
                         // any other exception reports code 5100.
                         logger.Fatal($"Unable to initialize Inspire (Code {5125}): {rexc.Message}" + "\n" + rexc.StackTrace);
                         foreach (var except in rexc.LoaderExceptions) {
                              logger.Fatal(except.Message + "\n" + except.StackTrace);
                         }

                         MessageBox.Show($"Unable to initialize Inspire. Please contact support for more details.\n\nError Code: {5125}");
                    } catch (Exception exc) {
                         logger.Fatal($"Unable to initialize Inspire (Code {5100}): {exc.Message}" + "\n" + exc.StackTrace);
                         MessageBox.Show($"Unable to initialize Inspire. Please contact support for more details.\n\nError Code: {5100}");
          } finally {
                         bootstrapperWaiter.Set();
          }
               });

          // Fires only when exactly Ctrl+Shift is held (Ctrl+Shift+Alt does not match) and the
          // user answers Yes. It then deletes every *.settings file in the top level of the
          // settings folder.
          if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift) && (MessageBox.Show(Strings.Are_you_sure_you_want_to_restore_all_settings_to_factory_defaults_, Strings.Reset_Settings, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)) {

               // The folder is taken from the ApplicationSettings file path, so settings files
               // stored elsewhere are not deleted.
               string settingFilesDir = Path.GetDirectoryName(OverwriteSettingsProfile<ApplicationSettings>.FilePath);

               foreach (var file in Directory.GetFiles(settingFilesDir, "*.settings", SearchOption.TopDirectoryOnly)) {
                    File.Delete(file);
               }

               // Searches only the exported types of the assembly that declares ISettingsSchema.
               // It keeps the concrete types that have a public static Reload, and
               // FlattenHierarchy lets a Reload declared on a base class be found.
               var reloads = from type in Assembly.GetAssembly(typeof (ISettingsSchema)).GetExportedTypes()
                                 where !type.IsAbstract && (typeof (ISettingsSchema).IsAssignableFrom(type))
                                 select new {
                                                 type   = type,
                                                 reload = type.GetMethod("Reload", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy)
                                            } into a
                                 where a.reload != null
                                 select new { type = a.type, reload = a.reload };

               foreach (var m in reloads) {
                    // Invoked with no instance and no arguments, so each Reload must be static and
                    // take no parameters.
                    m.reload.Invoke(null, null);
               }
          }

          #endregion

          base.OnStartup(e);
          _loadStatus.Status += 3;
          try {
               // Blocks the UI thread until the bootstrapper task signals; the splash keeps
               // updating on its own thread in the meantime.
               bootstrapperWaiter.Wait();
               _loadStatus.Status += 1;

               if (bs == null) {
                    // Reached when construction failed, after the task has already shown the user
                    // its message box.
                    Environment.Exit(4);
               }
               // Wait until bootstrapper has initialized, then wire up events to close splash screen
               bs.Run(true);
               _loadStatus.Status += 3;
               // When the shell window loads, progress is forced to 100 and the splash is closed
               // through the weak reference; the null-conditional skips the close if the target is
               // gone.
               bs.ShellWindowLoaded += (s, e1) => {
                    _loadStatus.Status = 100;
                    loaded = true;
                    (tempWindowRef.Target as SplashScreenView)?.CloseMe();
               };
               // The license-check path closes the splash through the captured window variable
               // instead of the weak reference.
               bs.LicenseCheckCloseSplashScreen += (s, e1) => {
                    tempWindow.CloseMe();
               };
          } catch (Exception exc) {
               {
               // The error is reported only while the weak reference still yields a window.
               // Otherwise nothing in this block runs and OnStartup returns normally.
               var closeSplash = tempWindowRef.Target as Window;
               var disp = tempWindowDispatcher.Target as Dispatcher;
               if (closeSplash != null) {
                    try {
                         var uiLog = LogItFactory.Instance.GetLogger("App.xaml");
                         uiLog.Error("L:Unable to init", exc);
                    } catch {
                         // Ignore any errors here.. if WPF and putting logs to temp
                         // file fails (eg path too long), just dont log it!
                    }
                    logger.Fatal(exc.Message + "\n" + exc.StackTrace);
                    if (exc.InnerException != null) {
                         logger.Fatal($"{exc.InnerException}");
                    }
                    // The message box runs on the splash thread's dispatcher with the splash as
                    // its owner, because that window belongs to that thread. The process then
                    // exits with code 999.
                    disp?.Invoke(() => MessageBox.Show(closeSplash, $"Unable to initialize Inspire. Please contact support for more details. (Code {5000})"));
                    Environment.Exit(999);
                    return;
               }
               }
          }
     }

     /// <summary>
     /// Marks every dispatcher exception as handled, so WPF does not shut down the application. A
     /// Win32Exception is logged at Info level along with its inner chain and goes no further.
     /// Every other exception is logged as Fatal and passed on as terminating.
     /// </summary>
     void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) {
          e.Handled = true;

          if (e.Exception is CommonServiceLocator.ActivationException) {
               logger.Fatal("Exception on UI thread: " + ParsedException.Parse(e.Exception).ToLogText());
          } else if (e.Exception is Win32Exception) {
               var w32ex = e.Exception as Win32Exception;
               logger.Info("Caught Win32Exception on UI Thread: " + w32ex.Message, w32ex);
               // Walks the whole InnerException chain and logs each exception with an empty
               // message.
               for (var ie = w32ex.InnerException; ie != null; ie = ie.InnerException) {
                    logger.Info("", ie);
               }
               return;
          } else {
               logger.Fatal("Exception on UI thread: " + ParsedException.Parse(e.Exception).ToLogText());
          }

          // IsTerminating is true here, so CatchUnhandledException flushes NLog at the end.
          var args = new UnhandledExceptionEventArgs(e.Exception, true);
          CatchUnhandledException(args, "DispatcherUnhandledException (UI thread)");
     }

     /// <summary>
     /// Returns false only when the first argument is /h or /?, after showing the flag help.
     /// Otherwise it records a /runscript path and a startup file in ApplicationRuntimeState. An
     /// invalid path shows an error box but still returns true.
     /// </summary>
     private static bool ParseStartupArgs(StartupEventArgs e) {
          var args = e.Args;
          if (!args.Any())
               return true;
          if (args[0] == "/h" || args[0] == "/?") {
               var helpMessage = DevFlags.FlagsHelpMessage;
               MessageBox.Show(helpMessage, "Command-Line Arguments Help", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
               return false;
          }
          // Matched with Contains, so the switch can appear in any argument. Replace strips
          // "/runscript=" and all quotes, so /runscript="C:\s.txt" becomes C:\s.txt.
          var scriptPathArg = args.FirstOrDefault(a => a.Contains("/runscript"));
          if (scriptPathArg != null) {
               var scriptPath = (scriptPathArg).Replace("/runscript=", string.Empty).Replace("\"", string.Empty);
               if (!File.Exists(scriptPath)) {
                    MessageBox.Show("Starting script path is invalid!", "Starting Script Path Error", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
               } else {
                    ApplicationRuntimeState.Instance.StartupScriptPath = scriptPath;
               }
          }
          // The first argument is taken as the startup file if it exists on disk; only when it
          // does not is the /startupfile switch searched for.
          var filePathArg = args[0];
          if (File.Exists(filePathArg)) {
               ApplicationRuntimeState.Instance.StartupFilePath = filePathArg;
          } else {
               var startupFileSwitch = args.FirstOrDefault(a => a.Contains("/startupfile"));
               if (startupFileSwitch == null) 
                    return true;
               var filePath = (startupFileSwitch).Replace("/startupfile=", string.Empty).Replace("\"", string.Empty);
               if (!File.Exists(filePath)) {
                    MessageBox.Show("Starting file path is invalid!", "Starting File Path Error", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
               } else {
                    ApplicationRuntimeState.Instance.StartupFilePath = filePath;
               }
          }
          return true;
     }

     /// <summary>
     /// Reports one fault at a time. It sends the parsed type name and throw site to the analytics
     /// wrapper, publishes an error toast through the Prism event aggregator unless the parsed
     /// origin is third-party, and logs the fault tagged with where it was caught. A failure inside
     /// this reporting is logged and swallowed.
     /// </summary>
     private void CatchUnhandledException(UnhandledExceptionEventArgs args, string caughtAt) {
          // Resolved before the reentrancy check; the null-conditional call below skips signalling
          // if no wrapper is returned.
          var wrapper = IoC.GetInstance<LicenseAndAnalyticsWrapper>();
          if (_isHandlingFatalException) {
               logger.Trace("New Fatal while handling a Fatal or ConnectionLost Event");
               return;
          }
          _isHandlingFatalException = true;

          try {
               var exceptionInfo = ParsedException.Parse(args.ExceptionObject);
               wrapper?.SignalException(exceptionInfo.TypeName, exceptionInfo.ThrowSite);
               // When ExceptionObject is null, the toast and the log entry are skipped, but the
               // analytics signal above has already been sent.
               if (args.ExceptionObject != null) {
                    bool suppress = exceptionInfo.Origin == FaultOrigin.Third_Party;

                    if (!suppress) {
                         var showtoastpayload = new ShowToastPayload(Strings.System_Error, Strings.Resource_Limitation_Encountered_ + "(4133.7)", ToastSeverity.Error);
                         IoC.Current.Container.GetInstance<IEventAggregator>().GetEvent<ShowToastEvent>().Publish(showtoastpayload);
                    }

                    string logmsg = $"Resource Limitation Encountered (4133.7) - {caughtAt}{Environment.NewLine}{exceptionInfo.ToLogText()}";

                    logger.Error(logmsg);
               }
          } catch (Exception exc) {
               try {
                    logger.Error("Exception inside CatchUnhandledException", exc);
               } catch {
                    // Ignore any errors here.. if WPF and putting logs to temp
                    // file fails (eg path too long), just dont log it!
               }
          } finally {
               _isHandlingFatalException = false;

               // For terminating faults, NLog gets up to two seconds to write queued entries
               // before the process ends.
               if (args.IsTerminating) {
                    try {
                         NLog.LogManager.Flush(TimeSpan.FromSeconds(2));
                    } catch {
                         // Ignore any errors here.. if WPF and putting logs to temp
                         // file fails (eg path too long), just dont log it!
                    }
               }
          }
     }

     #endregion Methods
}
}
