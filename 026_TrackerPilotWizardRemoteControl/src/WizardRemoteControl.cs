using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.ServiceModel;

namespace TrackerPilot.WizardRemoteControl
{
    /// <summary>
    /// Wizard Remote Control
    /// </summary>
    /// <remarks>
    /// This class offers possibilities to start wizards in TrackerPilot remotely.
    /// </remarks>
    public static class WizardRemoteControl
    {
        #region private variables

        private static string _WizardType;
        private static Process _Process;
        private const string _RemoteHostName = "localhost";
        private const string WrcPreconditionsFilename = "WRCPReconditions";
        private const string WrcDisplayErrorsFilename = "WRCDisplayErrors";

        private static readonly string WrcAppdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "WRC");

        private static SynchronizationContext _Context = null;

        private static Version _TPWizardSdkVersion = null;

        #endregion

        // Internal helpers
        internal static EInternalCheckWizardType MapToInternalCheckWizardType(ECheckWizardType w) { return (EInternalCheckWizardType)w; }
        internal static EInternalCompensationWizardType MapToInternalCompensationWizardType(ECompensationWizardType w) { return (EInternalCompensationWizardType)w; }

        /// <summary>
        /// Runs to check wizard.
        /// </summary>
        /// <param name="checkWizard">The type of wizard to run. Use <see cref="TrackerPilot.WizardRemoteControl.ECheckWizardType"/> to determine the list of available wizards.</param>
        /// <param name="pathToTrackerPilot">The path to tracker pilot.</param>
        /// <param name="password">The password for this wizard.</param>
        /// <param name="ipAddress">The ip address to connect to.</param>
        /// <returns>EWizardResult</returns>
        public static EWizardResult RunWizard(string pathToTrackerPilot, string password, string ipAddress, ECheckWizardType checkWizard)
        {
            // initialize
            _Context = null;
            // The enum name, not its number, is passed on the command line, so the internal names
            // must match what TrackerPilot expects; for example ECheckWizardType.AT_TwoFaceCheck
            // (200) becomes "AT4xx_TwoFaceCheck".
            _WizardType = MapToInternalCheckWizardType(checkWizard).ToString();

            // Create empty display errors file if not existing
            CreateDisplayErrorsFile();

            // Start wizard
            InternalStartWizardAsync(pathToTrackerPilot, password, ipAddress);

            // wait until wizard has finished
            bool ready = false;
            // The loop only ends once the wizard has produced a result, so this call blocks for as
            // long as the wizard runs; each pass waits at most 60 seconds before checking again.
            do
            {
                ready = WaitUntilWizardHasFinished(60);
            } while (!ready);

            // return
            return WizardResult;
        }

        /// <summary>
        /// Runs to compensation wizard.
        /// </summary>
        /// <param name="compensationWizard">The type of wizard to run. Use <see cref="TrackerPilot.WizardRemoteControl.ECompensationWizardType"/> to determine the list of available wizards.</param>
        /// <param name="pathToTrackerPilot">The path to tracker pilot.</param>
        /// <param name="password">The password for this wizard.</param>
        /// <param name="ipAddress">The ip address to connect to.</param>
        /// <returns>EWizardResult</returns>
        public static EWizardResult RunWizard(string pathToTrackerPilot, string password, string ipAddress, ECompensationWizardType compensationWizard)
        {
            // initialize
            _Context = null;
            _WizardType = MapToInternalCompensationWizardType(compensationWizard).ToString();

            // Create empty display errors file if not existing
            CreateDisplayErrorsFile();

            // Start wizard
            InternalStartWizardAsync(pathToTrackerPilot, password, ipAddress);

            // wait until wizard has finished
            bool ready = false;
            do
            {
                ready = WaitUntilWizardHasFinished(60);
            } while (!ready);

            // return
            return WizardResult;
        }

        public static void RunWizardAsync(string pathToTrackerPilot, string password, string ipAddress, ECheckWizardType checkWizard)
        {
            // initialize
            _Context = AsyncOperationManager.SynchronizationContext;
            _WizardType = MapToInternalCheckWizardType(checkWizard).ToString();

            // Start wizard
            InternalStartWizardAsync(pathToTrackerPilot, password, ipAddress);
        }
        public static void RunWizardAsync(string pathToTrackerPilot, string password, string ipAddress, ECompensationWizardType compensationWizard)
        {
            // initialize
            _Context = AsyncOperationManager.SynchronizationContext;
            _WizardType = MapToInternalCompensationWizardType(compensationWizard).ToString();

            // Start wizard
            InternalStartWizardAsync(pathToTrackerPilot, password, ipAddress);
        }

        /// <summary>
        /// Gets the result of the last wizard
        /// </summary>
        public static EWizardResult WizardResult { get; private set; }

        /// <summary>
        /// Create empty display errors file if not existing.
        /// </summary>
        private static void CreateDisplayErrorsFile()
        {
            try
            {
                // If the directory doesn't exist, create it.
                if (!Directory.Exists(WrcAppdata))
                {
                    try
                    {
                        Directory.CreateDirectory(WrcAppdata);
                    }
                    catch (Exception) { }
                }

                // File.Create truncates an existing file, so any previous content is cleared on
                // every blocking run, not only when the file is missing.
                File.Create(Path.Combine(WrcAppdata, WrcDisplayErrorsFilename)).Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Gets the impediment numbers. See TrackerPilot help about WRC for impediment number description.
        /// </summary>
        public static int[] GetImpediments()
        {
            // If the WRC directory doesn't exist, create it.
            if (!Directory.Exists(WrcAppdata))
            {
                try
                {
                    Directory.CreateDirectory(WrcAppdata);
                }
                catch (Exception) { }
            }

            TextReader tr = null;
            List<int> impediments = new List<int>();
            try
            {
                // If the preconditions file is missing or unreadable, an empty array is returned
                // rather than an exception.
                tr = new StreamReader(Path.Combine(WrcAppdata, WrcPreconditionsFilename));
                string line;
                // Reading stops at the first empty line or end of file; lines that are not
                // integers are skipped.
                while (!string.IsNullOrEmpty(line = tr.ReadLine()))
                {
                    try
                    {
                        impediments.Add(int.Parse(line));
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }

            if (tr != null)
            {
                tr.Close();
            }

            return impediments.ToArray();
        }

        /// <summary>
        /// Waits until wizard has been started.
        /// </summary>
        /// <param name="timeOutInSeconds">The time out in seconds.</param>
        /// <returns>true if wizard has been started.</returns>
        public static bool WaitUntilWizardHasStarted(uint timeOutInSeconds)
        {
            DateTime start = DateTime.Now;

            // An initial pause gives the process time to start before the first readiness check.
            Thread.Sleep(200); //wait some time for the process to start-up...

            //catch immediate-returns
            if (WizardRemoteControlWebServiceIsReady()) { return true; }

            do
            {
                Thread.Sleep(200);
                if ((DateTime.Now - start).TotalSeconds > timeOutInSeconds) { return false; }
                // _Process is cleared by the Exited handler, so a null here means the process has
                // already ended without the service coming up.
                if (_Process == null) { return false; }
                if (_Process.HasExited) { return false; }
            } while (!WizardRemoteControlWebServiceIsReady());

            return true;
        }

        /// <summary>
        /// Waits until wizard has finished.
        /// </summary>
        /// <param name="timeOutInSeconds">The time out in seconds.</param>
        /// <returns>true if wizard has finished.</returns>
        public static bool WaitUntilWizardHasFinished(uint timeOutInSeconds)
        {
            DateTime start = DateTime.Now;
            // With no running process the wizard counts as finished, including the case where
            // startup failed and WizardResult already holds an error.
            if (_Process == null) { return true; }
            do
            {
                Thread.Sleep(200);
                if ((DateTime.Now - start).TotalSeconds > timeOutInSeconds) { return false; }
            } while (WizardResult == EWizardResult.Undefined);
            return true;
        }

        /// <summary>
        /// Presses a button in the wizard dialog.
        /// </summary>
        /// <param name="buttonName">Name of the button to be pressed.</param>
        /// <remarks>The names are defined in the dialogs itself. This is special but necessary for some dialogs.</remarks>
        public static void PressButton(string buttonName)
        {
            ChannelFactory<Contracts.IWizardRemoteControl> factory = CreateFactory(_RemoteHostName);
            Contracts.IWizardRemoteControl channel = factory.CreateChannel();

            try
            {
                channel.PressButton(buttonName);

            }
            catch (CommunicationException ex)
            {
                // Faults raised by the service are passed on to the caller; transport errors, such
                // as no wizard listening, are ignored.
                if (ex is FaultException) throw;    //user-code generated fault
                //else ignore
            }
            finally { try { factory.Close(); } catch (Exception) { } }

        }

        /// <summary>
        /// Set a text into a text box in the wizard dialog.
        /// </summary>
        /// <param name="fieldName">Name of the textbox.</param>
        /// <param name="fieldValue">Value of the text to be set.</param>
        public static void SetFieldValue(string fieldName, string fieldValue)
        {
            ChannelFactory<Contracts.IWizardRemoteControl> factory = CreateFactory(_RemoteHostName);
            Contracts.IWizardRemoteControl channel = factory.CreateChannel();

            try
            {
                channel.SetFieldValue(fieldName, fieldValue);
            }
            catch (CommunicationException ex)
            {
                // Faults raised by the service are passed on to the caller; transport errors are
                // ignored.
                if (ex is FaultException) throw;    //user-code generated fault
                //else ignore
            }
            finally { try { factory.Close(); } catch (Exception) { } }

        }

        /// <summary>
        /// The result passed here is the same value stored in WizardResult.
        /// </summary>
        public delegate void WizardHasFinishedHandler(EWizardResult result);

        /// <summary>
        /// Occurs when wizard has finished.
        /// </summary>
        public static event WizardHasFinishedHandler WizardHasFinished;

        private static void InternalStartWizardAsync(string pathToTrackerPilot, string password, string ipAddress)
        {
            ProcessStartInfo startinfo = null;

            // Resetting to Undefined first lets the wait loops tell a fresh result from the
            // previous run's.
            WizardResult = EWizardResult.Undefined;

            // check path
            if (!File.Exists(pathToTrackerPilot))
            {
                WizardResult = EWizardResult.PathToTrackerPilotWrong;
                return;
            }

            // check TP version
            FileVersionInfo tpFvi = FileVersionInfo.GetVersionInfo(pathToTrackerPilot);
            // Versions with major 1 and minor below 4 get no password argument; any other version,
            // including major 0 or 2 and up, gets it.
            if (tpFvi.FileMajorPart == 1 && tpFvi.FileMinorPart < 4)
            {
                //TP V1.3 or older
                startinfo = new ProcessStartInfo()
                {
                    FileName = "\"" + pathToTrackerPilot + "\"",
                    Arguments = "/wizard=" + _WizardType + " " + QuoteArgument("/ip=" + ipAddress),
                    CreateNoWindow = false,
                    UseShellExecute = false
                };
            }
            else
            {
                //TP V1.4 or newer
                startinfo = new ProcessStartInfo()
                {
                    FileName = "\"" + pathToTrackerPilot + "\"",
                    Arguments = "/wizard=" + _WizardType + " " + QuoteArgument("/ip=" + ipAddress) + " " + QuoteArgument("/password=" + password),
                    CreateNoWindow = false,
                    UseShellExecute = false
                };
            }

            // create and start process
            _Process = new Process() { StartInfo = startinfo, EnableRaisingEvents = true };
            // Exited is raised only because EnableRaisingEvents is set above.
            _Process.Exited += new EventHandler(process_Exited);
            _Process.Start();
        }

        // WaitForExit didn't work, therefore delegate was added
        private static void process_Exited(object sender, EventArgs e)
        {
            if (_Process != null)
            {
                // The exit code is cast directly, so a code outside the defined results produces
                // an unnamed EWizardResult value.
                WizardResult = (EWizardResult)_Process.ExitCode;
                RaiseWizardHasFinished(WizardResult);
                _Process.Exited -= new EventHandler(process_Exited);
                _Process = null;
            }
        }

        private static void RaiseWizardHasFinished(EWizardResult result)
        {
            // Without a captured context no event is raised at all.
            if (_Context != null)
            {
                _Context.Post(state =>
                {
                    if (WizardHasFinished != null)
                        WizardHasFinished(result);
                }, null);
            }
        }

        private static bool WizardRemoteControlWebServiceIsReady()
        {
            try
            {
                // The net.tcp endpoint is tried first; if that fails, the HTTP endpoint on the
                // same port is tried. Whichever answers sets _TPWizardSdkVersion, which
                // CreateFactory later uses to pick the binding.
                ChannelFactory<Contracts.IWizardRemoteControl> f = CreateFactory_Version_1_2(_RemoteHostName);
                _TPWizardSdkVersion = f.CreateChannel().GetVersion();
                f.Close();
                return true;
            }
            catch
            {
                try
                {
                    ChannelFactory<Contracts.IWizardRemoteControl> f = CreateFactory_Version_1_0(_RemoteHostName);
                    _TPWizardSdkVersion = f.CreateChannel().GetVersion();
                    f.Close();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        #region Helper

        /// <summary>
        /// Quotes a command line argument if it contains whitespace or quotes, so it stays a single argument.
        /// </summary>
        private static string QuoteArgument(string argument)
        {
            // Arguments without space, tab or quote are returned unchanged, as are null and empty
            // ones.
            if (string.IsNullOrEmpty(argument) || argument.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
                return argument;

            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in argument)
            {
                if (ch == '\\')
                {
                    backslashes++;
                }
                else if (ch == '"')
                {
                    // Backslashes before a quote are doubled and one more escapes the quote
                    // itself; for example a\" becomes a\\\".
                    sb.Append('\\', backslashes * 2 + 1);
                    sb.Append('"');
                    backslashes = 0;
                }
                else
                {
                    sb.Append('\\', backslashes);
                    sb.Append(ch);
                    backslashes = 0;
                }
            }
            // Trailing backslashes are doubled so they do not escape the closing quote; for
            // example "a b\" becomes "a b\\" in quotes.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        private static ChannelFactory<Contracts.IWizardRemoteControl> CreateFactory(string host)
        {
            // Before any successful readiness check the version is null, so the HTTP factory is
            // used.
            if (_TPWizardSdkVersion != null && _TPWizardSdkVersion >= new Version(1, 2))
                return CreateFactory_Version_1_2(host);
            else
                return CreateFactory_Version_1_0(host);
        }

        /// <summary>
        /// Both endpoints use the same port and path and differ only in scheme and binding, and
        /// both run without security.
        /// </summary>
        private static ChannelFactory<Contracts.IWizardRemoteControl> CreateFactory_Version_1_0(string host)
        {
            //hardcoded listening adress
            string adress = "http://" + host + ":22334/TrackerPilot/WizardRemoteControl";

            return new ChannelFactory<Contracts.IWizardRemoteControl>(
                new WSHttpBinding(SecurityMode.None, false),
                new EndpointAddress(adress));
        }

        private static ChannelFactory<Contracts.IWizardRemoteControl> CreateFactory_Version_1_2(string host)
        {
            //hardcoded listening adress
            string adress = "net.tcp://" + host + ":22334/TrackerPilot/WizardRemoteControl";

            return new ChannelFactory<Contracts.IWizardRemoteControl>(
                new NetTcpBinding(SecurityMode.None, false),
                new EndpointAddress(adress));
        }

        #endregion
    }
}
