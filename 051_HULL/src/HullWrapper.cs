/*
 * Wraps the static Hull licensing calls behind the IGarsaliaLicensing contract. InitializeService
 * must run first: it runs a security check, registers the application with a version taken from
 * the entry assembly, and checks out the first available feature in priority order, keeping its
 * handle in _heldFeatures. IsValidLicense then reads expiry data for that held feature, fills a
 * HullUserLicenseData object from XML returned by Hull, and starts a ten-minute timer that
 * re-verifies the feature and raises OnPeriodicLicenseCheckFailure when verification fails.
 * ShutdownService stops the timer, returns the held handles and cleans up, after which
 * InitializeService can run again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Logging;
using System.Xml;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using System.Reflection;
using System.Timers;
using System.Composition;

namespace HULL
{
    namespace Licensing
    {
        /// <summary>
        /// Exported with [Shared], so one composition container hands out a single instance;
        /// handles and timer live on that instance, while HULL_INSPIRE_VERSION is static and is
        /// written by each initialization.
        /// </summary>
        [Export(typeof(HullWrapper))]
        [Shared]
        public class HullWrapper : IGarsaliaLicensing
        {
            /// <summary>
            /// Periodic check timer; null until IsValidLicense starts it and set back to null when
            /// stopped.
            /// </summary>
            private System.Timers.Timer timer;
            /// <summary>
            /// Set only after InitializeApplication2 succeeds, so a failed registration lets a
            /// later call retry; cleared by ShutdownService.
            /// </summary>
            private bool _initialized;
            /// <summary>
            /// Checked-out handles keyed by (feature name, descriptor); every descriptor used in
            /// this class is an empty string, and each initialization adds at most one entry
            /// through InitializeHeldFeatures.
            /// </summary>
            private readonly Dictionary<(string, string), IntPtr> _heldFeatures = [];


            /// <summary>
            /// Replaced as a whole by IsValidLicense; until then it holds the default-constructed
            /// status.
            /// </summary>
            public IGarsaliaLicensing.LicenseStatus CurrentLicenseStatus { get; private set; } = new ();

            [ImportingConstructor]
            public HullWrapper()
            {

            }

            public int LastErrorCode
            {
                get
                {
                    // Exposes the Hull error enum as its underlying integer value.
                    return (int)Hull.GetLastErrorCode();
                }
            }
            public string LastErrorDetail
            {
                get
                {
                    return Hull.GetLastErrorDetail();
                }
            }

            public bool DemoLicense
            {
                get
                {
                    // Asks for the license type of the product itself, not of the held feature,
                    // and matches it ignoring case.
                    return string.Equals(Hull.GetFeatureLicenseType(HULL_INSPIRE_PRODUCT, ""),
                                         "Demonstration",StringComparison.OrdinalIgnoreCase);
                }
            }

            public bool ProbeOnlyLicense
            {
                get
                {
                    // True only when the probing feature is held, which happens only if checking
                    // out the scanning feature failed first, because InitializeHeldFeatures stops
                    // at the first success.
                    return IsFeatureAvailable(HULL_INSPIRE_PROBING_FEATURE, "");
                }
            }

            public bool AnalysisOnlyLicense
            {
                get
                {
                    // True only when both the scanning and probing checkouts failed and the
                    // analysis checkout succeeded.
                    return IsFeatureAvailable(HULL_INSPIRE_ANALYSIS_FEATURE, "");
                }
            }
            /// <summary>
            /// Returns true at once on repeat calls after success. Throws if the security check
            /// fails but returns false if only registration fails; in both cases no feature is
            /// checked out.
            /// </summary>
            public bool InitializeService(DateTime buildDateTime, bool silentStartup = true)
            {
                if (_initialized)
                {
                    return true;
                }

                _logger.Info("HULL: InitializeService");

                var asm = Assembly.GetEntryAssembly();
                if (asm != null)
                {
                    Version.TryParse(asm.GetName().Version.ToString(), out Version? version);
                    HULL_INSPIRE_VERSION = $"{version.Major}.{version.Minor}"; 
                }
                else HULL_INSPIRE_VERSION = "1.0";
                _logger.Info("HULL: pre-init");
                Hull.ErrorCode res = Hull.SecurityCheck();
                _logger.Info($"HULL: pre-init returned {res}");
                if (res != Hull.ErrorCode.Success)
                {
                    _logger.Info($"HULL: Failed to Initialize Licensing: {res}");
                    throw new Exception("Cannot initialize HULL licensing.");
                }
                // YYYY-MM-DD
                string buildDate = buildDateTime.ToUniversalTime().ToString("yyyy-MM-dd");
                // The flag is inverted for the attribute: silentStartup true sends ASKUSER=NO,
                // false sends ASKUSER=YES.
                string strSilentMode = silentStartup ? "NO" : "YES";
                // Attributes are semicolon-separated key=value pairs, giving for example
                // "SMACHECKDATE=<UTC build date>;ASKUSER=NO".
                string attributeString = "SMACHECKDATE=" + buildDate + ";" + "ASKUSER=" + strSilentMode;
                _logger.Info("HULL: calling InitApplication2");
                res = Hull.InitializeApplication2(HULL_INSPIRE_PRODUCT,
                                                            HULL_INSPIRE_PRODUCTFAMILY_DESCRIPTION,
                                                            HULL_INSPIRE_VERSION, attributeString);

                _logger.Info($"HULL: InitApplication2 returned {res}");

                bool isSuccess = res == Hull.ErrorCode.Success;
                if (isSuccess)
                {
                    // Marked initialized before features are checked out, so this method returns
                    // true even when no feature could be checked out; IsValidLicense then reports
                    // false.
                    _initialized = true;
                    InitializeHeldFeatures();
                    string server = Hull.GetCurrentServer();
                    _logger.Debug($"HULL: Initialized with Default Server: {server}");
                }

                _logger.Info($"HULL: InitializeService Completed, result: {res.ToString()}");
                return isSuccess;
            }

            /// <summary>
            /// The timer is stopped first so no new ticks are scheduled while handles are returned,
            /// then handles are returned, then Hull.Cleanup runs. Failed return codes are only
            /// logged; the held map and the initialized flag are still reset.
            /// </summary>
            public void ShutdownService()
            {
                _logger.Info("HULL: ShutdownService");
                _logger.Info("HULL: calling StopPeriodicLicenseCheckTimer");
                StopPeriodicLicenseCheckTimer();
                _logger.Info("HULL: StopPeriodicLicenseCheckTimer returned");
                _logger.Info("HULL: returning features");
                foreach (IntPtr handle in _heldFeatures.Values)
                {
                    var success = Hull.ReturnFeatureHandle(handle);
                    if (success != Hull.ErrorCode.Success)
                    {
                        _logger.Info($"Shutdown - Hull.ReturnFeatureHandle returned {success}");
                    }
                }
                _heldFeatures.Clear();
                _logger.Info("HULL: features returned");
                _logger.Info("HULL: calling Cleanup");
                Hull.ErrorCode errCode = Hull.Cleanup();
                _logger.Info($"HULL: Cleanup returned {errCode}");
                _initialized = false;
                if (errCode != Hull.ErrorCode.Success)
                {
                    _logger.Info($"Shutdown Cleanup resulted in {errCode}");
                }
                _logger.Info("HULL: ShutdownService completed");
            }

            /// <summary>
            /// Opens Hull's license manager for this product and the registered version; bWait is
            /// forwarded unchanged.
            /// </summary>
            private void LaunchLicenseManager(bool bWait)
            {
                _logger.Debug("LaunchLicenseManager called");
                Hull.LaunchLicenseManager(HULL_INSPIRE_PRODUCT, HULL_INSPIRE_VERSION, "", bWait);
            }

            /// <summary>
            /// Days until the held feature expires; with no held feature an empty feature id is
            /// passed.
            /// </summary>
            private int GetLicenseDaysRemaining()
            {
                _logger.Debug("GetLicenseDaysRemaining called");
                int licDaysRemaining = Hull.GetFeatureDaysToExpiry(GetHeldFeatureId(), "");
                _logger.Debug($"Hull.GetFeatureAttribute returned {licDaysRemaining}");
                return licDaysRemaining;
            }

            /// <summary>
            /// Same query as GetLicenseDaysRemaining but for the maintenance (SMA) expiry.
            /// </summary>
            private int GetMaintenanceDaysRemaining()
            {
                _logger.Debug("GetMaintenanceDaysRemaining called");
                int smaDaysRemaining = Hull.GetFeatureDaysToSmaExpiry(GetHeldFeatureId(), "");
                _logger.Debug($"Hull.GetFeatureAttribute returned {smaDaysRemaining}");
                return smaDaysRemaining;
            }

            /// <summary>
            /// Parses the SMA expiry text as a date with offset and returns its UTC date part; if
            /// parsing throws, including for null text, today's UTC date is returned instead.
            /// </summary>
            private DateTime GetSMAExpiryDate()
            {
                _logger.Debug("GetSMAExpiryDate called");
                String smaExpDateStr = Hull.GetFeatureSmaExpiryDate(GetHeldFeatureId(), "");
                _logger.Debug("Hull.GetFeatureAttribute returned " + smaExpDateStr);
                DateTime smaExpDate = DateTime.UtcNow;
                try
                {
                    smaExpDate = DateTimeOffset.Parse(smaExpDateStr).UtcDateTime;
                }
                catch (Exception ex)
                {
                    _logger.Debug("Hull.GetSMAExpiryDate Exception Throw " + ex.Message);
                }
                return smaExpDate.Date;
            }

            /// <summary>
            /// Throws InvalidCastException for any other license data type. With no held feature it
            /// stops the timer and returns false; otherwise it starts the periodic check, rebuilds
            /// CurrentLicenseStatus as a Standard license from the SMA date and days remaining, and
            /// fills the user data from the held feature.
            /// </summary>
            public bool IsValidLicense(IGarsaliaUserLicenseData licenseData)
            {
                HullUserLicenseData? hullData = licenseData as HullUserLicenseData;
                if (hullData == null)
                {
                    throw new InvalidCastException("Cannot cast licenceData object to HullUserLicenseData");
                }
                
                if (!_heldFeatures.Any())
                {
                    StopPeriodicLicenseCheckTimer();
                    return false;
                }
                
                StartPeriodicLicenseCheckTimer();
                CurrentLicenseStatus = new (IGarsaliaLicensing.LicenseType.Standard, GetSMAExpiryDate(), GetLicenseDaysRemaining());
                hullData.PopulateUserInfo(GetHeldFeatureId());

                return true;
            }

            /// <summary>
            /// A remaining-day count at or above HULL_NO_EXPIRY is treated as no expiry.
            /// </summary>
            private bool IsPerpetualLicense()
            {
                int daysRemaining = GetLicenseDaysRemaining();
                _logger.Debug($"IsPerpetualLicense called, Days Remaining: {daysRemaining}");
                return daysRemaining >= HULL_NO_EXPIRY;
            }

            /// <summary>
            /// Compares date parts only: an SMA expiry on the same day as the build passes, one a
            /// day earlier fails.
            /// </summary>
            private bool VerifyLicenseSMA(DateTime buildDate)
            {
                DateTime smaExpDate = GetSMAExpiryDate();
                _logger.Debug($"VerifyLicense called, Build Date: {buildDate} SMA Date: {smaExpDate}");
                return smaExpDate >= buildDate.Date;
            }

            /// <summary>
            /// Priority order is scanning, probing, analysis; the first successful checkout ends
            /// the search, so only one of these features is held at a time.
            /// </summary>
            private void InitializeHeldFeatures()
            {
                if (CheckOutFeature(HULL_INSPIRE_SCANNING_FEATURE)) { return; }
                if (CheckOutFeature(HULL_INSPIRE_PROBING_FEATURE)) { return; }
                CheckOutFeature(HULL_INSPIRE_ANALYSIS_FEATURE);
            }

            /// <summary>
            /// Returns the name of the first held entry, or an empty string when nothing is held;
            /// callers pass that empty id on to Hull, except PopulateUserInfo, which returns early.
            /// </summary>
            private string GetHeldFeatureId()
            {
                if (!_heldFeatures.Any())
                {
                    return string.Empty;
                }

                (string featureName, string featureDesc) = _heldFeatures.First().Key;
                return featureName;
            }

            /// <summary>
            /// Returns true only for a non-zero handle, which is then stored; a zero handle or any
            /// exception, including a duplicate key on Add, is logged and reported as false.
            /// </summary>
            private bool CheckOutFeature(string featureName, string descriptor = "")
            {
                try
                {
                    var handle = Hull.CheckOutFeature(featureName, descriptor, true);
                    if (handle != IntPtr.Zero)
                    {
                        _heldFeatures.Add((featureName, descriptor), handle);
                        return true;
                    }
                    else
                    {
                        _logger.Info($"CheckOutFeature failed for {featureName} : {descriptor} - Invalid Handle");
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    _logger.Info($"CheckOutFeature failed for {featureName} : {descriptor} [ {ex.Message} ]");
                    return false;
                }
            }

            /// <summary>
            /// Reads only this instance's held map, not Hull, so it reflects what was checked out
            /// at initialization.
            /// </summary>
            private bool IsFeatureAvailable(string featureName, string descriptor = "")
            {
                return _heldFeatures.ContainsKey((featureName, descriptor));
            }

            /// <summary>
            /// Returns the raw feature info text, or null if the Hull call throws.
            /// </summary>
            private string? GetFeatureInfoAsXml(string featureName, string featureVersion)
            {
                _logger.Debug("GetFeatureInfo called for " + featureName + " : " + featureVersion);
                try
                {
                    return Hull.GetFeatureInfo(featureName, featureVersion, false);

                }
                catch (Exception ex)
                {
                    _logger.Info($"GetFeatureInfo failed for {featureName} : {featureVersion} [ {ex.Message} ]");
                }

                return null;
            }

            /// <summary>
            /// The null-conditional calls let this run when no timer was ever started.
            /// </summary>
            private void StopPeriodicLicenseCheckTimer()
            {
                timer?.Stop();
                timer?.Dispose();
                timer = null;
            }

            /// <summary>
            /// Creates a new timer on each call; System.Timers.Timer repeats by default and raises
            /// Elapsed on a thread-pool thread, here every 600000 ms.
            /// </summary>
            private void StartPeriodicLicenseCheckTimer()
            {
                timer = new System.Timers.Timer();
                timer.Elapsed += new ElapsedEventHandler(license_timer_Tick);
                // ten minutes
                timer.Interval = 10 * (60 * 1000);
                timer.Start();
            }


            /// <summary>
            /// Raised from a thread-pool task, not on the caller's thread, each time a timer tick
            /// finds the held feature not verified.
            /// </summary>
            public event EventHandler<Exception>? OnPeriodicLicenseCheckFailure;

            private void PublishLicenseCheckFailure(Exception ex)
            {
                // Running handlers through Task.Run keeps them off the timer thread; an exception
                // thrown by a handler stays in the returned task, which nothing observes.
                Task.Run(async () =>
                {
                    OnPeriodicLicenseCheckFailure?.Invoke(this, ex);
                    return;
                });
            }

            private void license_timer_Tick(object? sender, EventArgs e)
            {
                // Re-verifies the first held feature on every tick; any non-success code is
                // wrapped in an exception whose message carries the code name.
                Hull.ErrorCode sRes = Hull.VerifyFeatureHeld(GetHeldFeatureId(), "");

                if (sRes != Hull.ErrorCode.Success)
                {
                    _logger.Info($"license_timer_Tick - Hull.VerifyFeatureHeld returned {sRes}");
                    PublishLicenseCheckFailure(new Exception(string.Format("Periodic Failure: {0}", sRes.ToString())));
                }
            }

            /// <summary>
            /// Product and feature identifiers passed to Hull; the three feature ids share the
            /// product id as their prefix.
            /// </summary>
            private static readonly ILogIt _logger = LogItFactory.Instance.GetLogger("HullWrapper");
            private static readonly string HULL_INSPIRE_PRODUCT = "LANREFEN-1004";
            private static readonly string HULL_INSPIRE_PROBING_FEATURE = "LANREFEN-1004-000001";
            private static readonly string HULL_INSPIRE_SCANNING_FEATURE = "LANREFEN-1004-000002";
            private static readonly string HULL_INSPIRE_ANALYSIS_FEATURE = "LANREFEN-1004-000003";
            /// <summary>
            /// Filled by InitializeService from the entry assembly version before registration.
            /// </summary>
            private static string HULL_INSPIRE_VERSION = "";
            private static string HULL_INSPIRE_PRODUCTFAMILY_DESCRIPTION = "Inspire";
            /// <summary>
            /// Threshold in days at or above which IsPerpetualLicense treats the license as never
            /// expiring.
            /// </summary>
            private static readonly int HULL_NO_EXPIRY = 999999999;

            /// <summary>
            /// Holds user details read from Hull for one held feature in a string map; the
            /// properties read that map and yield empty or null parts for keys that were never
            /// found.
            /// </summary>
            public class HullUserLicenseData : IGarsaliaUserLicenseData
            {
                public string LicensedTo
                {
                    get
                    {
                        // Missing keys leave null values, which concatenate as empty text, so with
                        // no matching host only the customer name line has content.
                        _availableUserData.TryGetValue("UserName", out string? userName);
                        _availableUserData.TryGetValue("CustomerName", out string? companyName);
                        _availableUserData.TryGetValue("MachineName", out string? machineName);
                        return userName + Environment.NewLine + companyName + Environment.NewLine + machineName;
                    }
                }

                public string SerialNumber
                {
                    get
                    {
                        _availableUserData.TryGetValue("EID", out string? eid);
                        // Null when no EID was read.
                        return eid;
                    }
                }

                public DateTime CurrentBuildDate { get; }
                public string BaseVersionNumber { get; set; } = "";

                private readonly Dictionary<string, string> _availableUserData = [];

                public HullUserLicenseData(DateTime build)
                {
                    // Stored in UTC whatever kind of DateTime is passed in.
                    CurrentBuildDate = build.ToUniversalTime();
                }

                // We have to get this at the handle, or get it without our API, I don't like either path but oh well
                public void PopulateUserInfo(string heldFeatureId)
                {
                    // Returns before clearing, so an empty id leaves previously read values in
                    // place.
                    if (heldFeatureId == string.Empty)
                    {
                        return;
                    }
                    
                    // Clearing first lets repeat calls use Add without duplicate-key exceptions,
                    // since each key is added at most once per call.
                    _availableUserData.Clear();
                    _availableUserData.Add("CustomerName", Hull.GetFeatureCustomerName(heldFeatureId, BaseVersionNumber));
                    SetEidFromFeature(heldFeatureId);
                    ReadUserInfo(heldFeatureId);
                }

                private void ReadUserInfo(string heldFeatureId)
                {
                    // Raw XML string of all user-access nodes; we must loop to find the one matching this machine.
                    string xmlUsersString = Hull.GetFeatureUserList(heldFeatureId, BaseVersionNumber);
                    // Null or empty text leaves UserName and MachineName unset.
                    if (string.IsNullOrEmpty(xmlUsersString))
                    {
                        return;
                    }

                    XmlDocument xml = new XmlDocument();
                    // LoadXml throws on malformed text and nothing in this class catches it, so it
                    // reaches the caller of PopulateUserInfo.
                    xml.LoadXml(xmlUsersString);
                    
                    // Select all user access records (user subscriptions)
                    XmlNodeList? userNodes = xml.SelectNodes("/users/user");
                    if (userNodes == null)
                    {
                        return;
                    }
                    
                    foreach (XmlNode user in userNodes)
                    {
                        // Check the host to make sure is the host subscription we are interested in
                        XmlNode? hostNode = user.SelectSingleNode("host");
                        // The null-conditional Name check rejects users without a host element;
                        // the host text must equal this machine's name exactly, including case.
                        if (hostNode?.Name != "host" || hostNode.InnerText != Environment.MachineName)
                        {
                            continue;
                        }
                
                        // We found the right node, get the Name and Host for our info
                        _availableUserData.Add("UserName", user.SelectSingleNode("name")?.InnerText ?? "Unavailable");
                        _availableUserData.Add("MachineName", hostNode.InnerText);
                        
                        // Don't look any further
                        break;
                    }
                }
                
                /// <summary>
                /// Stores the inner text of the eid element under the feature element under the key
                /// EID, or null when that element is absent.
                /// </summary>
                public void SetEidFromFeature(string featureId)
                {
                    // Raw XML string of feature attributes, one of which is the EID
                    string xmlFeatureString = Hull.GetFeatureInfo(featureId, BaseVersionNumber, false);
                    if (string.IsNullOrEmpty(xmlFeatureString))
                    {
                       return;
                    }

                    XmlDocument xml = new XmlDocument();
                    xml.LoadXml(xmlFeatureString);
                    
                    // Select the EID node of the feature
                    XmlNode? eidNode = xml.SelectSingleNode("/sentinelInfo/feature/eid");
                    _availableUserData.Add("EID", eidNode?.InnerText);
                }
            }
        }
    }
}
