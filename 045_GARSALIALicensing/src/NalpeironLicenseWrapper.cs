/*
 * Wraps the licensing SDK object oShafer behind the IGarsaliaLicensing and IGarsaliaAnalytics
 * contracts, turning its integer return codes into logged details and typed GarsaliaLicense
 * exceptions. InnerCoreInitialize must run before any other SDK work. IsValidLicense calls it,
 * then reads the license status, repairs or re-fetches a missing or corrupt license, checks the
 * end date for the license type, sets analytics privacy, starts the application session and arms a
 * 15-minute recheck timer. The timer tick and a one-off background refresh fetch the license again
 * and report failures through OnPeriodicLicenseCheckFailure instead of throwing. Shared state is
 * the static init flag, License.txt in the SDK data folder, the LastErrorCode/LastErrorDetail pair
 * that most calls overwrite, and a machine-wide semaphore that caps remote-session runs.
 */
#region

using System;
using System.Collections.Generic;
using System.Composition;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Microsoft.Win32;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Logging;
using SHAFERLib;
using Timer = System.Timers.Timer;

#endregion

namespace GARSALIA.Licensing
{
    /// <summary>
    /// Exported under both its interface and its concrete type and marked Shared, so a composition
    /// container gives every importer the same instance; the timer, SDK object and error properties
    /// all live per instance.
    /// </summary>
    [Export(typeof(IGarsaliaAnalytics))]
    [Export(typeof(NalpeironLicenseWrapper))]
    [Shared]
    public class NalpeironLicenseWrapper : IGarsaliaLicensing, IGarsaliaAnalytics
    {
        #region Constructors

        private static readonly ILogIt _logger = LogItFactory.Instance.GetLogger("Licensing");

        #endregion

        #region Locals

        /// <summary>
        /// Static, so it spans every instance. It is set only after a successful SDK init and
        /// cleared by ShutdownService and ForceClean. InnerCoreInitialize checks it to skip init,
        /// and GarsaliaGetCloudLibraryVersion checks it so it never queries an uninitialized
        /// library.
        /// </summary>
        private static       bool             bLibraryInitComplete;
        private              Shafer           oShafer  = new Shafer();
        /// <summary>
        /// CustomerID through SecurityConstantZ are used only as arguments to oShafer.init,
        /// together with the registry log level.
        /// </summary>
        private              int              CustomerID             = 3578;
        private              int              ProductID              = 100;
        private              uint             SecurityConstantX      = 436;
        private              uint             SecurityConstantY      = 757;
        private              uint             SecurityConstantZ      = 253;
        /// <summary>
        /// Periodic recheck timer, configured in the constructor and started only at the end of a
        /// successful IsValidLicense.
        /// </summary>
        private              Timer            timer    = new Timer();
        /// <summary>
        /// Holds default(DateTime) until IsValidLicense sets it. Before then,
        /// LicenseMaintenanceCheck compares against DateTime.MinValue, so any maintenance end date
        /// passes.
        /// </summary>
        private              DateTime         lastKnownBuildDateTime;

        /// <summary>
        /// These strings carry CUSTOMER_ID and PRODUCT_ID placeholder tokens, not the numeric
        /// values held in CustomerID and ProductID.
        /// </summary>
        public static string ActivationURL = "https://www.activationportal.me/selfservice/activation.aspx?Type=1&cid=CUSTOMER_ID&pid=PRODUCT_ID&lang=en-US";

        public static string DeactivationURL = "https://www.activationportal.me/selfservice/deactivation.aspx?Type=2&cid=CUSTOMER_ID&pid=PRODUCT_ID&lang=en-US";

        #endregion

        /// <summary>
        ///   Resolves localized strings based on caller member / metadata key name.
        /// </summary>
        private readonly ITranslate _translator;

        /// <summary>
        ///   Windows API Interop; used to detect terminal server remote sessions.
        /// </summary>
        /// <param name="smIndex"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int smIndex);

        /// <summary>
        /// Static handle to the machine-wide remote-session semaphore. It stays non-null only after
        /// IsExecutionAllowed took a slot, so CleanupRemoteExecutionTracking releases only when a
        /// slot is held.
        /// </summary>
        private static Semaphore LimitRemoteExecutions = null;

        // de-localized keys; assume that c# caller metadata matches a localized key string use that to lookup String Table etc..
        // simply returns the string that matches the c# caller property member name , used as an aliasing of sorts ...

        #region Localized Text Keys

        private string No_internet_connection_available__could_not_return_license_to_server_ => GetString();

        private string No_internet_connection_available__please_activate_manually => GetString();

        private string WARNING__Maintenance_Expires_in_ => GetString();

        private string Your_Maintenance_Expired_on_ => GetString();

        private string Subscription_Expires_ => GetString();

        private string WARNING__Subscription_Expires_in_ => GetString();

        private string Your_License_Must_be_Refreshed_to_Continue_ => GetString();

        private string Internet_Connectivity_Required_ => GetString();

        private string Restart_the_application_with_an_Internet_Connection_ => GetString();

        private string Trial_Expires_ => GetString();

        private string WARNING__Trial_Expires_in_ => GetString();

        private string No_license_code_specified_ => GetString();

        private string No_active_license_code_acquired => GetString();

        /// <summary>
        /// CallerMemberName fills key with the calling property's name, so Trial_Expires_ looks up
        /// "Trial_Expires_". Renaming a property changes its lookup key, and calling GetString()
        /// from any other member would look up that member's name.
        /// </summary>
        private string GetString([System.Runtime.CompilerServices.CallerMemberName] string? key = null)
        {
            return _translator.GetString(key!);
        }

        #endregion

        /// <summary>
        /// 900000 ms is 15 minutes between ticks. The timer stays off here; IsValidLicense starts
        /// it, and each tick turns it off while it runs.
        /// </summary>
        [ImportingConstructor]
        public NalpeironLicenseWrapper(ITranslate translator)
        {
            _translator = translator;
            timer.Elapsed += license_timer_Tick;
            timer.Interval = 900000;
            timer.Enabled = false;
        }

        /// <summary>
        /// Overwritten by nearly every SDK call in this class, so it reflects only the latest call.
        /// For example, after GetCurrentLicenseType succeeds and a date lookup then fails, it holds
        /// the date lookup's code.
        /// </summary>
        public int LastErrorCode
        {
            get;
            private set;
        } = 0;

        public string LastErrorDetail
        {
            get;
            private set;
        }

        /// <summary>
        /// Days is the whole-day part of the remaining span, truncated toward zero: 36 hours left
        /// gives 1, and 12 hours past gives 0. If the date lookup fails, expirationDate stays
        /// default(DateTime) and the count is hugely negative. An unidentified type yields the
        /// parameterless status.
        /// </summary>
        public IGarsaliaLicensing.LicenseStatus CurrentLicenseStatus
        {
            get
            {
                if(GetCurrentLicenseType(out var outType))
                {
                    var expirationDate = default(DateTime);
                    GetLicenseExpirationDate(outType, ref expirationDate);
                    var days = expirationDate - DateTime.UtcNow;
                    return new IGarsaliaLicensing.LicenseStatus(outType, expirationDate, days.Days);
                }

                return new IGarsaliaLicensing.LicenseStatus();
            }
        }

        /// <summary>
        /// Raised on a thread-pool thread every 15 minutes. The timer is switched off first so a
        /// slow check can't overlap the next tick. The finally block switches it back on only when
        /// both the refresh and the status check completed; on any failure path it stays off until
        /// IsValidLicense starts it again.
        /// </summary>
        private void license_timer_Tick(object? sender, EventArgs e)
        {
            timer.Enabled = false;
            bool continueAfterLicenseTimerCheck = false;

            try
            {
                Shafer.LicenseStatus          status;
                LastErrorCode = oShafer.GetLicenseStatus(out status);
                if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
                {
                    LastErrorDetail = GetSdkErrorString(LastErrorCode);
                    _logger.Fatal(LastErrorDetail);

                    // A failed status read other than ERR_LEASEINCORRUPTTIME sets an exit code and
                    // publishes a failure, yet the method still goes on to the refresh below; the
                    // lease-corruption code is only logged.
                    if(LastErrorCode != (int)Shafer.ErrorCodes.ERR_LEASEINCORRUPTTIME)
                    {
                        _logger.Error("Environment.Exit() in NalpeironLicenseWrapper");
                        Environment.ExitCode = -115;
                        PublishLicenseCheckFailure(new GarsaliaLicenseException(LastErrorDetail, LastErrorCode));
                    }
                    else
                    {
                        //
                        // Special case scenario bypass to accomodate .lic corruptions detected by license server.
                        // 
                        _logger.Warn("License Timer encountered license file corruption - bypassed application termination.");
                    }
                }

                // PROD_BTCOUNTER is fatal even when the status read itself returned OK; this
                // exception carries the status rather than an error code.
                if(status == Shafer.LicenseStatus.PROD_BTCOUNTER)
                {
                    LastErrorDetail = GetSdkErrorString(LastErrorCode);
                    _logger.Fatal(LastErrorDetail);
                    _logger.Error("Environment.Exit() in NalpeironLicenseWrapper");
                    Environment.ExitCode = -116;
                    PublishLicenseCheckFailure(new GarsaliaLicenseException(LastErrorDetail, status));
                }

                // refresh current license 
                try
                {
                    _logger.Debug("Attempting License Refresh [license_timer_Tick]");
                    // RefreshCurrentLicense replaces status only when it reached the server;
                    // otherwise the status read above is what gets checked.
                    // GarsaliaCheckLicenseStatus throws for negative statuses and for expired or
                    // undatable licenses, which lands in the catch below.
                    RefreshCurrentLicense(ref status);
                    GarsaliaCheckLicenseStatus(status);
                    continueAfterLicenseTimerCheck = true;
                }
                catch(GarsaliaLicenseException nle)
                {
                    _logger.Fatal(nle.Message);
                    _logger.Error("Environment.Exit() in NalpeironLicenseWrapper");
                    // Exit codes -115, -116 and -117 identify which tick step failed. Nothing here
                    // ends the process: only ExitCode is set and the event is raised, leaving the
                    // decision to subscribers.
                    Environment.ExitCode = -117;
                    PublishLicenseCheckFailure(nle);
                }
            }
            finally
            {
                if(continueAfterLicenseTimerCheck)
                {
                    timer.Enabled = true;
                }
            }
        }

        /// <summary>
        ///   Raised when periodic checks fail; consumer is expected to decide
        ///   whether or not to call Environment.Exit.  Exit codes on wrapper indicate
        ///   the rest of the app should bail if it receives this in an event.
        /// </summary>
        public event EventHandler<Exception> OnPeriodicLicenseCheckFailure;

        /// <summary>
        /// Handlers run inside a thread-pool task, so the timer callback or refresh task returns
        /// without waiting for them. An exception thrown by a handler stays inside that task.
        /// </summary>
        private void PublishLicenseCheckFailure(GarsaliaLicenseException ex)
        {
            Task.Run(async () => { OnPeriodicLicenseCheckFailure?.Invoke(this, ex); });
        }

        #region private SDK wrapper methods

        /// <summary>
        /// True only when the SDK reports OK. Unlike the subscription, lease and trial getters,
        /// this one hands the DateTime straight to the SDK instead of parsing text.
        /// </summary>
        public bool GarsaliaGetLicenseMaintenance(ref DateTime maintenanceDate)
        {
            bool bResult = false;
            LastErrorCode = oShafer.GetMaintenanceExpiryDate(ref maintenanceDate);
            if(LastErrorCode == (int)Shafer.ErrorCodes.OK)
                bResult = true;

            return bResult;
        }

        /**
         * GarsaliaGetLicenseSubscription
         *
         * Gets license subscription expiration information from InspireWrapper . . . 
         * 
         * @param subscriptionEndDate	Returns reference to subscription end date
         * @return							bool - Succeeded returning license subscription end date
         */
        private bool GarsaliaGetLicenseSubscription(ref DateTime subscriptionEndDate)
        {
            // The SDK returns text in the ddd MMM dd HH:mm:ss yyyy layout, parsed with the
            // invariant culture so English day and month names match on any machine; .Date drops
            // the time. Any other layout makes ParseExact throw FormatException, which is not
            // caught here.
            bool bResult = false;
            string sDateTime = "";

            LastErrorCode = oShafer.GetSubscriptionExpiryDate(ref sDateTime);
            if(LastErrorCode == (int)Shafer.ErrorCodes.OK)
            {
                //<suscription endDate="Fri Mar 30 00:00:00 2012" days="59"/>
                DateTime dt = DateTime.ParseExact(sDateTime, "ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture);
                subscriptionEndDate = dt.Date;
                bResult             = true;
            }

            return bResult;
        }

        /**
         * GarsaliaGetLicenseLease
         *
         * Gets license lease expiration information from InspireWrapper . . . 
         * 
         * @param leaseEndDate	Returns reference to license lease end date
         * @return							bool - Succeeded returning license lease end date
         */
        private bool GarsaliaGetLicenseLease(ref DateTime leaseEndDate)
        {
            // Same parse as the subscription getter. GarsaliaCheckLease is its only caller and
            // treats the result as the day the lease must be refreshed.
            bool   bResult = false;
            string sDateTime = "";

            LastErrorCode = oShafer.GetLeaseExpiryDate(ref sDateTime);
            if(LastErrorCode == (int)Shafer.ErrorCodes.OK)
            {
                //<lease endDate="Fri Mar 30 00:00:00 2012" days="59"/>
                DateTime dt = DateTime.ParseExact(sDateTime, "ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture);
                leaseEndDate = dt.Date;
                bResult      = true;
            }

            return bResult;
        }

        /**
         * GarsaliaGetLicenseTrialEndDate
         *
         * Gets license trial expiration information from InspireWrapper . . . 
         * 
         * @param trialEndDate	Returns reference to license trial end date
         * @return							bool - Succeeded returning license trial end date
        */	
        private bool GarsaliaGetLicenseTrialEndDate(ref DateTime trialEndDate)
        {
            bool   bResult  = false;
            string sDateTime = "";

            // After .Date the trial end is midnight of its day, and LicenseTrialCheck compares
            // that against the current time.
            LastErrorCode = oShafer.GetTrialExpiryDate(ref sDateTime);
            if(LastErrorCode == (int)Shafer.ErrorCodes.OK)
            {
                DateTime dt = DateTime.ParseExact(sDateTime, "ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture);
                trialEndDate = dt.Date;
                bResult      = true;
            }

            return bResult;
        }

        #endregion

        #region Nalpeiron Service wrapper methods

        /// <summary>
        /// Does nothing unless the library was initialized, so a second call is a no-op. The flag
        /// is cleared before teardown, so a failure partway still leaves the wrapper marked
        /// uninitialized. The concurrent seat is returned while the SDK session is still open,
        /// before ApplicationEnd, and the semaphore slot is freed last.
        /// </summary>
        public void ShutdownService()
        {
            if(!bLibraryInitComplete)
            {
                return;
            }

            bLibraryInitComplete = false;

            CheckAndReturnConcurrentLicense();

            timer.Enabled = false;

            oShafer.ApplicationEnd("");

            AdminGrantFullControl();

            CleanupRemoteExecutionTracking();
        }

        /// <summary>
        /// Needs a working connection up front and throws GarsaliaLicenseInternetException
        /// otherwise, before the timer is touched. The status is captured before ReturnLicense so
        /// the clean-up choice reflects the license as it was. A PROD_NETWORK seat leaves local
        /// files alone, PROD_NETWORK_LTCO overwrites License.txt with the literal "netseat", and
        /// any other status runs ForceClean(false), which deletes License.txt too. The timer stays
        /// disabled on every path after the internet check.
        /// </summary>
        public bool GarsaliaReturnLicense(string licenseCode)
        {
            LastErrorCode = oShafer.TestInternetConnection2();
            if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
            {
                LastErrorDetail = No_internet_connection_available__could_not_return_license_to_server_;
                _logger.Warn("GarsaliaReturnLicense: " + LastErrorDetail);
                throw new GarsaliaLicenseInternetException(LastErrorDetail, LastErrorCode);
            }

            timer.Enabled = false;

            Shafer.LicenseStatus preLicenseStatus = Shafer.LicenseStatus.PROD_ACTIVE;
            oShafer.GetLicenseStatus(out preLicenseStatus);

            LastErrorCode = oShafer.ReturnLicense(licenseCode);
            if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
            {
                LastErrorDetail = GetSdkErrorString(LastErrorCode);
                _logger.Warn("GarsaliaReturnLicense: " + LastErrorDetail);
                throw new GarsaliaLicenseException(LastErrorDetail, LastErrorCode);
            }

            if(preLicenseStatus != Shafer.LicenseStatus.PROD_NETWORK)
            {
                if(preLicenseStatus == Shafer.LicenseStatus.PROD_NETWORK_LTCO)
                {
                    /*
                     * JIRA: SA-5618 
                     * 
                     * Returning LTCO requires hydrating the cache file with some previously 
                     * saved license code and InspireWrapper call to get the license.
                     * 
                     * This is important if the local .lic file has not been 
                     * purged as in the case of freeing up a license for another machine.
                     */
                    SaveLicenseCode("netseat");
                }
                else
                {
                    ForceClean(false);
                }
            }

           return true;
        }

        /// <summary>
        /// Local license files, License.txt included, are removed only after the SDK produced the
        /// certificate. ForceClean also stops the timer and clears the init flag, so the next
        /// license check runs init again.
        /// </summary>
        public string GenerateOfflineLicenseDeActivationCertificate(string licenseCode)
        {
            string certificate = "";
            LastErrorCode = oShafer.GetDeactivationCert(licenseCode, ref certificate);
            if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
            {
                LastErrorDetail = GetSdkErrorString(LastErrorCode);
                _logger.Warn("GarsaliaGenerateOfflineLicenseDeActivationCertificate: " + LastErrorDetail);
                throw new GarsaliaLicenseException(LastErrorDetail, LastErrorCode);
            }

            ForceClean(false);

            return certificate;
        }

        /// <summary>
        /// OnPrepareForActivation runs before SerialNumber and RegistrationData are read. On
        /// ERR_WRONG_FINGERPRINT, the license files are wiped but .dat and .txt kept, the library
        /// is re-initialized, and the certificate is requested once more; any failure after that
        /// throws. The serial is saved to License.txt only on success.
        /// </summary>
        public string GenerateOfflineLicenseActivationCertificate(IGarsaliaUserLicenseData licenseData)
        {
            string certificate = "";

            var concreteLicenseData = licenseData as NalpeironUserLicenseData;
            if (concreteLicenseData == null)
            {
                throw new InvalidCastException($@"Cannot cast licenceData object to {nameof(NalpeironUserLicenseData)}");
            }

            concreteLicenseData.OnPrepareForActivation();
            
            LastErrorCode = oShafer.GetActivationCert(concreteLicenseData.SerialNumber, ref certificate, concreteLicenseData.RegistrationData);
            if(LastErrorCode == (int)Shafer.ErrorCodes.ERR_WRONG_FINGERPRINT)
            {
                ForceClean(true);
                InitializeService(licenseData.CurrentBuildDate.ToLocalTime(), true);
                LastErrorCode = oShafer.GetActivationCert(licenseData.SerialNumber, ref certificate, concreteLicenseData.RegistrationData);
            }
            
            if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
            {
                LastErrorDetail = GetSdkErrorString(LastErrorCode);
                _logger.Warn("GarsaliaGenerateOfflineLicenseActivationCertificate: " + LastErrorDetail);
                throw new GarsaliaLicenseException(LastErrorDetail, LastErrorCode);
            }

            SaveLicenseCode(licenseData.SerialNumber);

            return certificate;
        }

        /// <summary>
        /// License.txt is written only after the import succeeds, so GetLicenseCode and the
        /// periodic refresh can later find the code.
        /// </summary>
        public bool ActivateOfflineCertificate(string licenseCode, string certificate)
        {
            LastErrorCode = oShafer.ImportActivationCert(licenseCode, certificate);
            if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
            {
                LastErrorDetail = GetSdkErrorString(LastErrorCode);
                _logger.Warn("GarsaliaActivateOfflineCertificate: " + LastErrorDetail);
                throw new GarsaliaLicenseException(LastErrorDetail, LastErrorCode);
            }

            SaveLicenseCode(licenseCode);

            return true;
        }

        /// <summary>
        /// Main startup check, and order matters here. The remote-session slot is taken before any
        /// SDK work, the library is initialized before the status read, and the license is repaired
        /// before GarsaliaCheckLicenseStatus. Only when that passes does it save the code, set
        /// privacy, start the application session, queue a background refresh and arm the timer.
        /// Every failure surfaces as an exception; true is the only return value.
        /// </summary>
        public bool IsValidLicense(IGarsaliaUserLicenseData licenseData)
        {
            LastErrorCode = (int)Shafer.ErrorCodes.OK;

            var concreteLicenseData = licenseData as NalpeironUserLicenseData;
            if (concreteLicenseData == null)
            {
                throw new InvalidCastException($@"Cannot cast licenceData object to {nameof(NalpeironUserLicenseData)}");
            }

            concreteLicenseData.OnPrepareForActivation();
            
            // A refused slot throws before initialization, so nothing needs undoing. A granted
            // slot stays held until CleanupRemoteExecutionTracking.
            if (!IsExecutionAllowed())
            {
                string reason = "The number of allowed simultaneous executions has been exceeded.";
                _logger.Info(reason);
                throw new GarsaliaLicenseRemoteSessionException(reason);
            }

            // Stored for LicenseMaintenanceCheck, which compares the maintenance end against this
            // build date rather than against today.
            lastKnownBuildDateTime = concreteLicenseData.CurrentBuildDate.ToLocalTime();
            InitializeService(lastKnownBuildDateTime);

            Shafer.LicenseStatus licenseStatus;

            LastErrorCode = oShafer.GetLicenseStatus(out licenseStatus);
            if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
            {
                LastErrorDetail = GetSdkErrorString(LastErrorCode);
                _logger.Warn("IsValidLicense(1): " + LastErrorDetail);
                throw new GarsaliaLicenseException(LastErrorDetail, LastErrorCode);
            }

            // Nalpeiron may need the serial number provided during Initialize in case a .lic is missing
            // or previously undetected license corruption is identified; so check first for it.
            if(string.IsNullOrWhiteSpace(concreteLicenseData.SerialNumber))
            {
                // An empty serial is filled from License.txt, or from the SDK fallback inside
                // GetLicenseCode, so an existing install can still take the server re-fetch branch
                // below.
                concreteLicenseData.SerialNumber = GetLicenseCode();
            }

            if(licenseStatus == Shafer.LicenseStatus.PROD_BTCOUNTER)
            {
                LastErrorDetail = GetLicenseStatusString(licenseStatus);
                _logger.Warn("IsValidLicense(2): " + LastErrorDetail);
                throw new GarsaliaLicenseException(LastErrorDetail, licenseStatus);
            }
            
            // Zero or below means no usable license. With a serial in hand, the license is fetched
            // from the server. Without one, only a few corrupt-state statuses get a refresh
            // attempt, and every path through that else branch ends in a throw.
            if((int) licenseStatus <= 0)
            {
                // no license previously imported; would have expected a key/serial number up front ...
                // if the concreteLicenseData.SerialNumber is empty then pre-existing license wasn't found ...
                if(!string.IsNullOrWhiteSpace(concreteLicenseData.SerialNumber))
                {
                    //
                    // License corruption discovered during Nalpeiron Intitialize, SA-3124 serves as example.
                    //
            
                    // remove all non alphanumeric chars stored in license.txt file that are not alpha-numeric to make the stored code valid..
                    concreteLicenseData.SerialNumber = Regex.Replace(concreteLicenseData.SerialNumber, @"[^a-zA-Z0-9]", "");
                    // The cleaned serial (for example "AB-12 CD" becomes "AB12CD") is what gets
                    // fetched and then written back to License.txt. GetLicenseFromServer throws
                    // when offline or on a negative status, so SaveLicenseCode runs only after a
                    // fetch that did not fail.
                    _logger.Error($"Attempting GetLicenseFromServer {concreteLicenseData.SerialNumber}");
                    licenseStatus = GetLicenseFromServer(concreteLicenseData.SerialNumber, concreteLicenseData.RegistrationData);
                    SaveLicenseCode(concreteLicenseData.SerialNumber); 
                }
                else
                {
                    // the following error codes are returned on Initialize() and indicate the data stored in local .lic is corrupt in some way
                    // and needs to be re-imported and if there is an internet connection available automatically..
                    if((licenseStatus == Shafer.LicenseStatus.PROD_BTCOUNTER) ||
                        (licenseStatus == Shafer.LicenseStatus.PROD_LTIMETAMPERINSTALL) ||
                        (licenseStatus == Shafer.LicenseStatus.PROD_NETWORK_INVINST) ||
                        (licenseStatus == Shafer.LicenseStatus.PROD_PRODEXPIRED))
                    {
                        // PROD_PRODEXPIRED while the local date check still passes: with no
                        // connection and a lease ending today or earlier, throw a lease exception
                        // whose text LicenseLeaseCheck just set. With a connection, or with lease
                        // time left, it falls through to the refresh.
                        if(licenseStatus == Shafer.LicenseStatus.PROD_PRODEXPIRED && !HasExpirationDateExpired())
                        {
                            LastErrorCode = oShafer.TestInternetConnection2();
                            if(LastErrorCode != (int)Shafer.ErrorCodes.OK && GarsaliaCheckLease())
                            {
                                _logger.Warn("IsValidLicense(3): " + LastErrorDetail);
                                throw new GarsaliaLicenseLeaseException(LastErrorDetail);
                            }
                        }
                
                        // Even a successful refresh here still reaches the
                        // No_license_code_specified_ throw below, because this branch runs only
                        // when no serial was found.
                        _logger.Debug($"Attempting License Refresh [1] {licenseStatus}");
                        RefreshCurrentLicense(ref licenseStatus);    
                    }
                    else if(licenseStatus == Shafer.LicenseStatus.PROD_PRODFEATNOTFOUND)
                    {
                        LastErrorCode = oShafer.TestInternetConnection2();
                        if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
                        {
                            LastErrorDetail = No_internet_connection_available__please_activate_manually;
                            _logger.Warn("IsValidLicense(4): " + No_internet_connection_available__please_activate_manually);
                            throw new GarsaliaLicenseInternetException(LastErrorDetail);
                        }
                    }
                    else
                    {
                        // A status whose text is empty skips this throw and reaches the generic
                        // one below.
                        LastErrorDetail = GetLicenseStatusString(licenseStatus);
                        if(!string.IsNullOrWhiteSpace(LastErrorDetail))
                        {
                            _logger.Warn("IsValidLicense(5): " + LastErrorDetail);
                            throw new GarsaliaLicenseException(LastErrorDetail, licenseStatus);
                        }
                    }

                    LastErrorDetail = No_license_code_specified_;
                    _logger.Error("IsValidLicense(6): " + LastErrorDetail);
                    throw new GarsaliaLicenseException(LastErrorDetail, licenseStatus);
                }
            }
            else if(HasExpirationDateExpired())
            {
                // A positive status with an expired or unreadable end date gets one refresh
                // attempt. If offline, the old status is checked below and an expired date throws
                // there.
                _logger.Debug("Attempting License Refresh [2]");
                RefreshCurrentLicense(ref licenseStatus);
            }

            GarsaliaCheckLicenseStatus(licenseStatus);

            // Saved again here, so a serial supplied by the caller or recovered through the SDK
            // fallback is written to License.txt on every successful check.
            SaveLicenseCode(licenseData.SerialNumber); 

            bool      suppressAnalytics   = IsGarsaliaSuppressAnalytics();
            bool      IsAnalyticsOptedIn  = IsUserAnalyticsOptIn();

            // SuppressAnalytics set gives ON. Not suppressed but registry opt-in at 0 gives ON.
            // Not suppressed and opted in gives OFF. A DemoUseOnly license forces OFF over all of
            // these. A failed SetPrivacy is only logged.
            Shafer.PrivacyValues privacyValue = suppressAnalytics ? Shafer.PrivacyValues.ON : Shafer.PrivacyValues.OFF;
            if(!suppressAnalytics && !IsAnalyticsOptedIn)
            {
                privacyValue = Shafer.PrivacyValues.ON;
            }
            
            // SA-5998 
            if(DemoLicense)
            {
                privacyValue = Shafer.PrivacyValues.OFF;
            }

            LastErrorCode = oShafer.SetPrivacy(privacyValue);
            if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
            {
                LastErrorDetail = GetSdkErrorString(LastErrorCode);
                _logger.Debug("SetPrivacy Failed: " + LastErrorDetail);
            }

            // GetPrivacy's return stays in LastErrorCode; only values below the OK code are logged
            // as failures.
            LastErrorCode = oShafer.GetPrivacy();
            if(LastErrorCode < (int)Shafer.ErrorCodes.OK)
            {
                string msg = "GetPrivacy Failed: " + GetSdkErrorString(LastErrorCode);
                _logger.Debug(msg);
            }
            
            // versionAsDotted keeps major.minor.build and drops the revision, while
            // assemblyFileVersion keeps all four parts.
            var assemblyName           = Assembly.GetEntryAssembly().GetName();
            string versionAsDotted     = $"{assemblyName.Version.Major}.{assemblyName.Version.Minor}.{assemblyName.Version.Build}";
            string assemblyFileVersion = assemblyName.Version.ToString();
            
            CultureInfo cIT            = CultureInfo.InstalledUICulture;
            // An empty service URL is passed. The session is tagged Trial only for PROD_INTRIAL
            // and Activated for every other status.
            string licensingServiceURL = "";
            
            LastErrorCode = oShafer.ApplicationStart(licensingServiceURL, cIT.Name, versionAsDotted,
                "ENT", assemblyFileVersion, (licenseStatus == Shafer.LicenseStatus.PROD_INTRIAL) ? "Trial" : "Activated");
            // Feature and session conflicts are accepted as a started session, the same tolerance
            // SignalFeatureBegin and SignalFeatureEnd use.
            if(LastErrorCode != (int)Shafer.ErrorCodes.OK && LastErrorCode != (int)Shafer.ErrorCodes.ERR_FEATURECONFLICT && LastErrorCode != (int)Shafer.ErrorCodes.ERR_SESSIONCONFLICT)
            {
                LastErrorDetail = GetSdkErrorString(LastErrorCode);
                _logger.Warn(LastErrorDetail);
                throw new GarsaliaLicenseException(LastErrorDetail, LastErrorCode);
            }
            
            // Fire-and-forget: the method is async void, so IsValidLicense returns before the
            // refresh finishes. Any failure arrives later through OnPeriodicLicenseCheckFailure
            // and also disables the timer.
            RefreshCurrentLicenseAsync();

            if(!timer.Enabled)
            {
                timer.Start();
            }
            
            return true;
        }

        /// <summary>
        /// This is the same as being done in an Initialize() function but used mainly to ensure that
        /// analytics can be used where needed even if a process only requests analytics and 
        /// InitializeService is never employed.
        /// </summary>
        private void InnerCoreInitialize()
        {
            // Guarded by the static flag, so the body runs once per successful init and again only
            // after ShutdownService or ForceClean clear it. Steps: locate the entry assembly's
            // folder (the test base directory under unit tests), require ShaferFilechck.dll there,
            // let admins pre-create the data folder, call init, open file permissions, then set
            // the flag. The flag is set only after init returned OK.
            if(!bLibraryInitComplete)
            {
                string appPath;
                if(Globals.InUnitTest)
                {
                    // SA-4668: This fixes unit tests not properly hydrating the library on first pass.
                    appPath = AppDomain.CurrentDomain.BaseDirectory;
                }
                else
                {
                    appPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                }

                var shaferCheckDLLLocation = Path.Combine(appPath, "ShaferFilechck.dll");
                if(!File.Exists(shaferCheckDLLLocation))
                {
                    _logger.Error($"ShaferFilechck.dll not found! {shaferCheckDLLLocation}");
                    throw new GarsaliaLicenseException($@"License DLL Not Found!");
                }

                // Admin-only, because the following comment says standard users can't create the
                // folder. A failure is logged and init is still attempted.
                if(IsElevatedUser() || IsAdminGroup())
                {
                    try
                    {
                        // we would normally not be able to write to this location as standard users, *IF* the folder or files do not exist. ..
                        var cda = new CommonApplicationData(@"ZenmeRen", @"SA2", "Nalpeiron", true); // this will create the folder with proper permissions.
                    }
                    catch(Exception etemp)
                    {
                        _logger.Error("CheckAndInitLibrary CommonApplicationData Folder Exception: " + etemp.Message);
                        // squash this exception because we will continue attempting the .Initialize anyway and then fail if required.
                    }
                }

                LastErrorCode = oShafer.init(CustomerID,
                    ProductID,
                    SecurityConstantX,
                    SecurityConstantY,
                    SecurityConstantZ,
                    GetUserLicenseLoggingLevel());

                // On failure the SDK session is ended and .cache, .lic and .sinfo files are
                // deleted (.dat and .txt kept), so the next attempt starts clean; the flag stays
                // false.
                if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
                {
                    LastErrorDetail = GetSdkErrorString(LastErrorCode);
                    _logger.Error("CheckAndInitLibrary failed: " + LastErrorDetail);

                    // Try to ensure that we don't keep the library stuck in a file lock situation.
                    oShafer.ApplicationEndNSL();

                    // Now cleanup the files so it is recoverable.
                    CleanupLicenseFiles(true);

                    throw new GarsaliaLicenseException(LastErrorDetail, LastErrorCode);
                }

                // grant file permisions for standard users to R/W to the license files created.
                AdminGrantFullControl();

                bLibraryInitComplete = true;

                // The library version is only logged; failing to read it does not affect init.
                if(GarsaliaGetCloudLibraryVersion(out var clientLibraryVersion) == (int)Shafer.ErrorCodes.OK)
                {
                    _logger.Info("CheckAndInitLibrary: " + clientLibraryVersion);
                }
            }
        }

        /// <summary>
        /// Every exception from initialization is swallowed and reported only as false. When init
        /// itself failed, its code and text remain in LastErrorCode and LastErrorDetail.
        /// </summary>
        public bool InitializeAnalytics()
        {
            try
            {
                InnerCoreInitialize();
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Shares teardown with licensing, so ending analytics also returns concurrent seats, stops
        /// the timer and frees the remote-session slot.
        /// </summary>
        public void ShutdownAnalytics()
        {
            ShutdownService();
        }

        /// <summary>
        /// Both parameters are ignored. InnerCoreInitialize throws rather than leaving the flag
        /// false, so this returns true or throws.
        /// </summary>
        public bool InitializeService(DateTime buildDateStamp, bool silentStartup = true)
        {
            InnerCoreInitialize();
            return bLibraryInitComplete;
        }

        /**
         * GarsaliaGetCloudLibraryVersion
         *
         * Acquires the Nalpeiron client library version information
         * 
         * @param version	Returns the library version
         * @return			int - error code
         */
        private int GarsaliaGetCloudLibraryVersion(out string version)
        {
            // When the library isn't initialized, the SDK is not called and the preset -1085 is
            // returned with a null version.
            int sdkResult = -1085;
            version = null;
            if (bLibraryInitComplete)
            {
                sdkResult = oShafer.GetCloudLibraryVersion(out version);
            }

            return sdkResult;
        }

        /// <summary>
        /// Only PROD_CONCURRENT and PROD_NETWORK seats are returned, and only after a connection
        /// test passes; the code comes from GetLicenseCode. Failures are logged and never thrown,
        /// so shutdown continues.
        /// </summary>
        private void CheckAndReturnConcurrentLicense()
        {
            Shafer.LicenseStatus licenseStatus;
            oShafer.GetLicenseStatus(out licenseStatus);

            bool bLicenseIsConcurrent = false;

            if((licenseStatus == Shafer.LicenseStatus.PROD_CONCURRENT) || (licenseStatus == Shafer.LicenseStatus.PROD_NETWORK))
            {
                bLicenseIsConcurrent = true;
            }

            if(bLicenseIsConcurrent)
            {
                LastErrorCode = oShafer.TestInternetConnection2();
                if(LastErrorCode == (int)Shafer.ErrorCodes.OK)
                {
                    LastErrorCode = oShafer.ReturnLicense(GetLicenseCode());
                    if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
                    {
                        LastErrorDetail = GetSdkErrorString(LastErrorCode);
                        _logger.Error(LastErrorDetail);
                    }
                }
            }
        }

        /**
         * GarsaliaCustomAnalytics
         *
         * Submits a custom analytics event...
         * 
         * @param key			Key of the custom event
         * @return				bool - Succeeded submitting the event
        */
        public bool GarsaliaCustomAnalytics(string key, string analyticData)
        {
            // Returns false on any non-OK code without throwing; the code stays in LastErrorCode.
            bool bResult = false;

            LastErrorCode = oShafer.CustomAnalytics(key, analyticData);
            if(LastErrorCode == (int)Shafer.ErrorCodes.OK)
                bResult = true;

            return bResult;
        }

        public void SignalException(string exceptionCode, string description, string userId = "")
        {
            // The result is stored in LastErrorCode but never checked or logged.
            LastErrorCode = oShafer.Exception(userId, exceptionCode, description);
        }

        public void SignalFeatureBegin(string featureName, string userId = "")
        {
            // ms only satisfies the SDK's ref parameter and is not read afterwards. Feature and
            // session conflicts count as success; any other non-OK code is logged, never thrown.
            uint ms = 0;
            LastErrorCode = oShafer.FeatureStart(userId, featureName, ref ms);
            if(LastErrorCode != (int)Shafer.ErrorCodes.OK && LastErrorCode != (int)Shafer.ErrorCodes.ERR_FEATURECONFLICT && LastErrorCode != (int)Shafer.ErrorCodes.ERR_SESSIONCONFLICT)
            {
                _logger.Warn($"Analytics attempting to signal use of a feature but error thrown (Code): {LastErrorCode}.  Description {GetSdkErrorString(LastErrorCode)}");
            }
        }
        
        public void SignalFeatureEnd(string featureName, string userId = "")
        {
            // Same tolerance as SignalFeatureBegin: conflicts pass silently and other failures are
            // only logged.
            uint ms = 0;
            LastErrorCode = oShafer.FeatureEnd(userId, featureName, ref ms);
            if(LastErrorCode != (int)Shafer.ErrorCodes.OK && LastErrorCode != (int)Shafer.ErrorCodes.ERR_FEATURECONFLICT && LastErrorCode != (int)Shafer.ErrorCodes.ERR_SESSIONCONFLICT)
            {
                _logger.Warn($"Analytics attempting to signal end of use of a feature but error thrown (Code): {LastErrorCode}.  Description {GetSdkErrorString(LastErrorCode)}");
            }
        }

        /// <summary>
        ///     Indicates a "probe only" license is being used.
        /// </summary>
        /// <remarks>
        ///     This is controlled either by a developer flag or by adding 'BKCL' to the client license
        ///     user defined fields.
        /// </remarks>
        public bool ProbeOnlyLicense
        {
            get
            {
                // Either source is enough. The dev flag is checked first, so the SDK field is
                // queried only when the flag is off; the field counts when it parses as an integer
                // above zero.
                return DevFlags.Check(DevFlags.Flags.ProbeOnly) ||
                       GarsaliaGetLicenseUserDefinedFieldAsBoolean("BKCL");
            }
        }

        /// <summary>
        ///     Indicates an "analysis only" license, controlled by a developer flag.
        /// </summary>
        public bool AnalysisOnlyLicense
        {
            get { return DevFlags.Check(DevFlags.Flags.AnalysisOnly); }
        }

        /// <summary>
        /// Implemented as a separate license attribute (user defined field) marking a demonstration-only license.
        /// </summary>
        public bool DemoLicense
        {
            // Read from the SDK on every access. IsValidLicense uses it to force privacy OFF.
            get { return GarsaliaGetLicenseUserDefinedFieldAsBoolean("DemoUseOnly"); }
        }

        /// <summary>
        /// The SuppressAnalytics license attribute disables analytics collection.
        /// </summary>
        /// <returns></returns>
        private bool IsGarsaliaSuppressAnalytics()
        {
            return GarsaliaGetLicenseUserDefinedFieldAsBoolean("SuppressAnalytics");
        }
        
        /// <summary>
        /// The user can opt out of collecting any analytics from their machine
        /// by setting the 'AnalyticsOptIn' registry value to 0.
        /// </summary>
        private bool IsUserAnalyticsOptIn()
        {
            // Only an explicit integer 0 opts out. A missing key, a missing value (defaulted to
            // 1), any non-zero value, or a value of another type (the int? cast gives null) all
            // keep opt-in true.
            bool analyticsOptInStatus = true; //assume the default state (SOFTWARE\\Garrolor\\SA2\\AnalyticsOptIn == 1) 
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\\\Garrolor\\\\SA2");
            if(regKey != null)
            {
                int? thisRegistrySetting = regKey.GetValue("AnalyticsOptIn", 1, RegistryValueOptions.None) as int?;
                if(thisRegistrySetting == 0)
                {
                    analyticsOptInStatus = false;
                }
                regKey.Close();
            }
            return analyticsOptInStatus;
        }

        #endregion

        #region Redirected Functions

        private int GetUserLicenseLoggingLevel()
        {
            // Out-of-range values fall back to 0: 3 stays 3, while 7 or -1 becomes 0. A missing
            // key or a non-integer value also yields 0.
            int level = 0;
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\ZenmeRen\\\\SA2");
            if(regKey != null)
            {
                int? thisRegistrySetting = regKey.GetValue("LicenseLogLevel", 0, RegistryValueOptions.None) as int?;
                if(thisRegistrySetting.HasValue)
                {
                    level = thisRegistrySetting.Value;
                    if(level < 0 || level > 5)
                    {
                        level = 0;
                    }
                }
                regKey.Close();
            }
            return level;
        }

        public void GetLicenseProxyInfo(out string proxyIP, out string proxyPort, out string proxyUsername, out string proxyPassword)
        {
            // Each output starts as "" and is replaced only when its registry value exists. A
            // value that exists but is not a string, such as a numeric port, comes back as null
            // rather than "".
            proxyIP = proxyPort = proxyUsername = proxyPassword = "";
            using(RegistryKey regKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\\\ZenmeRen\\\\SA2"))
            {
                object thisRegistrySetting;
                if(regKey != null)
                {
                    thisRegistrySetting = regKey.GetValue("CloudLicenseProxyIP");
                    if(thisRegistrySetting != null)
                        proxyIP = thisRegistrySetting as string;
                    thisRegistrySetting = regKey.GetValue("CloudLicenseProxyPort");
                    if(thisRegistrySetting != null)
                        proxyPort = thisRegistrySetting as string;
                    thisRegistrySetting = regKey.GetValue("CloudLicenseProxyUsername");
                    if(thisRegistrySetting != null)
                        proxyUsername = thisRegistrySetting as string;
                    thisRegistrySetting = regKey.GetValue("CloudLicenseProxyPassword");
                    if(thisRegistrySetting != null)
                        proxyPassword = thisRegistrySetting as string;
                }
            }
        }

        /// <summary>
        /// Get the value of a license attribute as a boolean.
        /// If the license attribute (agilityName) is non-zero, then boolean value returned is true.
        /// </summary>
        /// <param name="agilityName"></param>
        /// <returns></returns>
        private bool GarsaliaGetLicenseUserDefinedFieldAsBoolean(string agilityName)
        {
            // "1" or "12" gives true. "0", "-3", "yes" or a failed lookup give false.
            bool answer = false;
            string licenseValue;
            if (GarsaliaGetLicenseUserDefinedField(agilityName, out licenseValue))
            {
                int outValue = 0;
                if (int.TryParse(licenseValue, out outValue))
                {
                    answer = (outValue > 0);
                }
            }
            return answer;
        }

        private bool GarsaliaGetLicenseUserDefinedField(string agilityName, out string agilityValue)
        {
            bool bResult = false;
            agilityValue = "";

            // agilityValue stays "" unless the SDK fills it; LastErrorCode records the lookup
            // result.
            LastErrorCode = oShafer.GetAAFieldValue(agilityName, ref agilityValue);
            if(LastErrorCode == (int)Shafer.ErrorCodes.OK)
                bResult = true;

            return bResult;
        }

        private bool HasExpirationDateExpired()
        {
            // Starts at true, so an unidentified type, a type without a date lookup (DEVELOP), or
            // a failed date read all count as expired and make callers try a refresh. Only a date
            // that passes ValidateLicenseExpirationDate yields false.
            bool expDate = true;

            IGarsaliaLicensing.LicenseType licType;
            if (GetCurrentLicenseType(out licType))
            {
                var expirationDate = default(DateTime);
                if (GetLicenseExpirationDate(licType, ref expirationDate))
                {
                    expDate = !ValidateLicenseExpirationDate(licType, expirationDate);
                }
            }

            return expDate;
        }

        private bool GetCurrentLicenseType(out IGarsaliaLicensing.LicenseType licenseType)
        {
            bool bResult = false;

            // Assigned up front so the out parameter has a value even when GetLicenseInfo fails.
            licenseType = 0;
            
            uint outLicenseType = 0;
            uint outActivationType = 0;

            LastErrorCode = oShafer.GetLicenseInfo(ref outLicenseType, ref outActivationType);
            if(LastErrorCode == (int)Shafer.ErrorCodes.OK)
            {
                string sLicType = Shafer.GetLicenseType(outLicenseType);
                string sActType = Shafer.GetActivationType(outActivationType);
                bResult = true;

                // MAINTENANCE and MAINTENANCE2 both map to MAINTENENCE, and SUBSCRIPTION and SBASE
                // both map to SUBSCRIPTION. EVALUATION and any unlisted type are reported as
                // DEVELOP but return false, so callers treat them as unidentified; a real DEVELOP
                // returns true.
                switch(outLicenseType)
                {
                    case (uint) Shafer.LicenseType.DEVELOP:
                        licenseType = IGarsaliaLicensing.LicenseType.DEVELOP;
                        break;

                    case (uint) Shafer.LicenseType.TRIAL:
                        licenseType = IGarsaliaLicensing.LicenseType.TRIAL;
                        break;

                    case (uint) Shafer.LicenseType.MAINTENANCE:
                        licenseType = IGarsaliaLicensing.LicenseType.MAINTENENCE;
                        break;

                    case (uint) Shafer.LicenseType.MAINTENANCE2:
                        licenseType = IGarsaliaLicensing.LicenseType.MAINTENENCE;
                        break;
                    
                    case (uint) Shafer.LicenseType.SUBSCRIPTION:
                        licenseType = IGarsaliaLicensing.LicenseType.SUBSCRIPTION;
                        break;

                    case (uint) Shafer.LicenseType.SBASE:
                        licenseType = IGarsaliaLicensing.LicenseType.SUBSCRIPTION;
                        break;

                    case (uint) Shafer.LicenseType.EVALUATION:
                        licenseType = IGarsaliaLicensing.LicenseType.DEVELOP;
                        bResult = false;
                        break;

                    default:
                        licenseType = IGarsaliaLicensing.LicenseType.DEVELOP;
                        bResult = false;
                        break;
                }
            }

            return bResult;
        }

        private bool GetLicenseExpirationDate(IGarsaliaLicensing.LicenseType licenseType, ref DateTime expirationDate)
        {
            bool bResult = false;

            // Only TRIAL, MAINTENENCE and SUBSCRIPTION have a lookup. DEVELOP falls out of the
            // switch and returns false without touching expirationDate.
            switch(licenseType)
            {
                case IGarsaliaLicensing.LicenseType.TRIAL:
                    bResult = GarsaliaGetLicenseTrialEndDate(ref expirationDate);
                    break;

                case IGarsaliaLicensing.LicenseType.MAINTENENCE:
                    bResult = GarsaliaGetLicenseMaintenance(ref expirationDate);
                    break;

                case IGarsaliaLicensing.LicenseType.SUBSCRIPTION:
                    bResult = GarsaliaGetLicenseSubscription(ref expirationDate);
                    break;
            }

            return bResult;
        }

        private bool ValidateLicenseExpirationDate(IGarsaliaLicensing.LicenseType licenseType, DateTime expirationDate)
        {
            bool bResult = false;
            string sLicMsg = "";

            // Any other type returns false. Each check builds a message in sLicMsg that is
            // discarded here; only the bool is used.
            switch(licenseType)
            {
                case IGarsaliaLicensing.LicenseType.TRIAL:
                    bResult = LicenseTrialCheck(expirationDate, ref sLicMsg);
                    break;

                case IGarsaliaLicensing.LicenseType.MAINTENENCE:
                    bResult = LicenseMaintenanceCheck(expirationDate, lastKnownBuildDateTime, ref sLicMsg);
                    break;

                case IGarsaliaLicensing.LicenseType.SUBSCRIPTION:
                    bResult = LicenseSubscriptionCheck(expirationDate, ref sLicMsg);
                    break;
            }

            return bResult;
        }

        /// <summary>
        /// True means the lease has run out (end today or earlier), not that it is valid. False
        /// also covers a failed lease read.
        /// </summary>
        private bool GarsaliaCheckLease()
        {
            bool bResult = false;

            DateTime leaseEndDate = default(DateTime);
            
            if(GarsaliaGetLicenseLease(ref leaseEndDate))
            {
                if(LicenseLeaseCheck(leaseEndDate))
                {
                    bResult = true;
                }
            }

            return bResult;
        }

        private void InvalidLicenseStatusCheck(Shafer.LicenseStatus licStatus)
        {
            // Zero and positive statuses pass. Three negative statuses map to specific exception
            // types, and every other negative one to the generic GarsaliaLicenseException carrying
            // the status.
            if((int)licStatus < 0)
            {
                string sErr = GetLicenseStatusString(licStatus);

                switch(licStatus)
                {
                    case Shafer.LicenseStatus.PROD_SUBSCRIPTION_EXPIRED:
                        throw new GarsaliaLicenseSubscriptionException(sErr);
                    case Shafer.LicenseStatus.PROD_LCINACTIVE:
                        throw new GarsaliaLicenseInactiveException(sErr);
                    case Shafer.LicenseStatus.PROD_ALLOWED_ACTIVATIONS_EXCEEDED:
                        throw new GarsaliaLicenseActivationsExceededException(sErr);
                    default:
                        throw new GarsaliaLicenseException(sErr, licStatus);
                }
            }
        }

        /// <summary>
        /// Status 0 is only logged; negative statuses throw through InvalidLicenseStatusCheck. Both
        /// the type and its end date must then be readable or the method throws, so a DEVELOP
        /// license, which has no date lookup, ends in the "Unable to acquire license expiration
        /// information" exception. The returned text is used only by RefreshCurrentLicenseAsync's
        /// debug log.
        /// </summary>
        private string GarsaliaCheckLicenseStatus(Shafer.LicenseStatus licenseStatus)
        {
            string LicenseStatusMsg = "";

            if((int)licenseStatus <= 0)
            {
                // have a failed license status at this point, determine why and ensure the end user is aware
                string licenseStatusString = GetLicenseStatusString(licenseStatus);
                _logger.Warn("GarsaliaCheckLicenseStatus: " + licenseStatusString);

                // check for more stringent conditions that use exceptions to denote the failure
                InvalidLicenseStatusCheck(licenseStatus);
            }

            // check license start/valid through dates as long as the license can be identified ...
            IGarsaliaLicensing.LicenseType licenseType;
            if (GetCurrentLicenseType(out licenseType))
            {
                // get end date of the license from Nalpeiron
                var expirationDate = default(DateTime);
                if (GetLicenseExpirationDate(licenseType, ref expirationDate))
                {
                    bool validLicense = ValidateLicenseExpirationDate(licenseType, expirationDate);

                    switch(licenseType)
                    {
                        case IGarsaliaLicensing.LicenseType.TRIAL:
                            LicenseStatusMsg += "IN TRIAL.";
                            if(!validLicense)
                            {
                                _logger.Warn("Trial License has Expired");
                                throw new GarsaliaLicenseException("Trial License has Expired.");
                            }
                            break;

                        case IGarsaliaLicensing.LicenseType.MAINTENENCE:
                            LicenseStatusMsg += "ACTIVATED PERPETUAL LICENSE.";
                            if(!validLicense)
                            {
                                _logger.Warn("Maintenance has expired, unable to run this product version.");
                                throw new GarsaliaLicenseMaintenanceException("Maintenance has expired, unable to run this product version.");
                            }
                            break;

                        case IGarsaliaLicensing.LicenseType.SUBSCRIPTION:
                            LicenseStatusMsg += "SUBSCRIPTION LICENSE.";
                            if(!validLicense)
                            {
                                _logger.Warn("Subscription has expired, unable to run this product.");
                                throw new GarsaliaLicenseSubscriptionException("Subscription has expired, unable to run this product.");
                            }
                            break;
                    }

                    LicenseStatusMsg += "  ";
                    LicenseStatusMsg += "License Expires on " + expirationDate.ToString();
                }
                else
                {
                    _logger.Warn("Unable to acquire license expiration information.");
                    throw new GarsaliaLicenseException("Unable to acquire license expiration information.");
                }
            }
            else
            {
                _logger.Warn("Unable to identify current license type.");
                throw new GarsaliaLicenseException("Unable to identify current license type.");
            }

            return LicenseStatusMsg;
        }

        private bool LicenseMaintenanceCheck(DateTime maintenanceDateTime, DateTime currentBuildDateTime, ref string licenseStatusMsg)
        {
            bool licValid = false;

            // Compares against the build date, not today. Maintenance ending 10 days before the
            // build date fails, while ending on or after it passes. The 60-day warning then counts
            // from today: an end 45 days away adds "45 days", 61 days away adds nothing, and an
            // end already past today (but after the build) passes with no warning.
            if(maintenanceDateTime >= currentBuildDateTime)
            {
                //We're legal
                licenseStatusMsg += "Maintenance Expires " + maintenanceDateTime.ToString();
                //Check for potential expire
                TimeSpan sixtyDays = new TimeSpan(60, 0, 0, 0);
                TimeSpan days = maintenanceDateTime.Subtract(System.DateTime.Today);
                if(days.Days >= 0 && days <= sixtyDays)
                {
                    licenseStatusMsg += WARNING__Maintenance_Expires_in_ + days.Days.ToString() + " days!";
                }
                licValid = true;
            }
            else
            {
                licenseStatusMsg += Your_Maintenance_Expired_on_ + maintenanceDateTime.ToString();
            }
            return licValid;
        }

        private bool LicenseSubscriptionCheck(DateTime subscriptionDateTime, ref string licenseStatusMsg)
        {
            // Compared with the current time, and the end date is midnight. So during the end day
            // itself the subscription already counts as expired. The message always gets the end
            // date, plus a warning when 0 to 60 whole days remain.
            bool licValid = false;

            //Get Current Date
            DateTime curDate = System.DateTime.Now;

            licenseStatusMsg += Subscription_Expires_ + subscriptionDateTime.ToString();

            if(subscriptionDateTime >= curDate)
            {
                //We're licensed
                //Check for potential expire
                TimeSpan sixtyDays = new TimeSpan(60, 0, 0, 0);
                TimeSpan days = subscriptionDateTime.Subtract(System.DateTime.Today);
                if(days.Days >= 0 && days <= sixtyDays)
                {
                    licenseStatusMsg += WARNING__Subscription_Expires_in_ + days.Days.ToString() + " days!";
                }
                licValid = true;
            }
            
            return licValid;
        }

        /// <summary>
        /// A lease ending tomorrow gives 1 day and returns false. Ending today or earlier gives 0
        /// or less, fills LastErrorDetail with three localized lines joined by CRLF, and returns
        /// true.
        /// </summary>
        private bool LicenseLeaseCheck(DateTime leaseDateTime)
        {
            bool bResult = false;

            // Check the days remaining test ...
            if((leaseDateTime.Subtract(System.DateTime.Today)).Days <= 0)
            {
                LastErrorDetail = Your_License_Must_be_Refreshed_to_Continue_ + "\r\n";
                LastErrorDetail += Internet_Connectivity_Required_ + "\r\n";
                LastErrorDetail += Restart_the_application_with_an_Internet_Connection_ + "\r\n";

                bResult = true;
            }
            
            return bResult;
        }

        private bool LicenseTrialCheck(DateTime trialDateTime, ref string licenseStatusMsg)
        {
            // Same rule as the subscription check: the midnight end date is already past during
            // the trial's last day, so the trial lapses as that day starts.
            bool licValid = false;

            //Get Current Date
            DateTime curDate = System.DateTime.Now;

            licenseStatusMsg += Trial_Expires_ + trialDateTime.ToString();

            if(trialDateTime >= curDate)
            {
                //We're licensed
                //Check for potential expire
                TimeSpan sixtyDays = new TimeSpan(60, 0, 0, 0);
                TimeSpan days = trialDateTime.Subtract(System.DateTime.Today);
                if(days.Days >= 0 && days <= sixtyDays)
                {
                    licenseStatusMsg += WARNING__Trial_Expires_in_ + days.Days.ToString() + " days!";
                }
                licValid = true;
            }

            return licValid;
        }

        /// <summary>
        /// async void runs the refresh on the thread pool and cannot be awaited, so license
        /// exceptions are handled inside. After any caught exception the timer is disabled,
        /// including the silently swallowed internet one; after a normal return it is left as it
        /// was. Exit codes -215, -216 and -217 mark maintenance, subscription and other license
        /// failures.
        /// </summary>
        private async void RefreshCurrentLicenseAsync()
        {
            await Task.Run(() =>
            {
                bool disableTimer = true;
                try
                {
                    Shafer.LicenseStatus licenseStatus = Shafer.LicenseStatus.PROD_UNDETERMINED;

                    if(RefreshCurrentLicense(ref licenseStatus))
                    {
                        _logger.Debug("RefreshCurrentLicenseAsync success: " + GarsaliaCheckLicenseStatus(licenseStatus));
                    }
                    else
                    {
                        _logger.Debug("RefreshCurrentLicenseAsync failed to refresh due to possible lack of internet connection or license server issues.");
                    }

                    disableTimer = false;
                }
                catch(GarsaliaLicenseMaintenanceException mex)
                {
                    _logger.Fatal(mex.Message);
                    _logger.Error("Environment.Exit() in NalpeironLicenseWrapper");
                    Environment.ExitCode = -215;
                    PublishLicenseCheckFailure(mex);
                }
                catch(GarsaliaLicenseSubscriptionException sex)
                {
                    _logger.Fatal(sex.Message);
                    _logger.Error("Environment.Exit() in NalpeironLicenseWrapper");
                    Environment.ExitCode = -216;
                    PublishLicenseCheckFailure(sex);
                }
                catch(GarsaliaLicenseInternetException)
                {
                    /*
                     * By nature, the above refresh can throw an 'internet error' exception if internet
                     * connectivity has not been re-established (like in the case of an airplane mode enter/exit).
                     * 
                     * JIRA: SA-1112,1114 for online licensing w/3G.
                     */
                }
                catch(GarsaliaLicenseException nle)
                {
                    _logger.Fatal(nle.Message);
                    _logger.Error("Environment.Exit() in NalpeironLicenseWrapper");
                    Environment.ExitCode = -217;
                    PublishLicenseCheckFailure(nle);
                }

                if(disableTimer)
                {
                    timer.Enabled = false;
                }
            });
        }

        /// <summary>
        /// Offline returns false with status untouched. No stored code throws
        /// GarsaliaLicenseActivationRequiredException. A failed GetLicense returns false with
        /// LastErrorDetail set. After a successful fetch, status is replaced and true is returned
        /// even when the new status is zero or negative, so callers must judge the status
        /// themselves; only a failed status read throws.
        /// </summary>
        private bool RefreshCurrentLicense(ref Shafer.LicenseStatus status)
        {
            bool bResult = false;
            LastErrorCode = oShafer.TestInternetConnection2();
            if(LastErrorCode == (int)Shafer.ErrorCodes.OK)
            {
                string licenseCode = GetLicenseCode();
                if(!string.IsNullOrWhiteSpace(licenseCode))
                {
                    LastErrorCode = oShafer.GetLicense(licenseCode, null);
                    if(LastErrorCode == (int)Shafer.ErrorCodes.OK)
                    {
                        LastErrorCode = oShafer.GetLicenseStatus(out status);
                        if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
                        {
                            LastErrorDetail = GetSdkErrorString(LastErrorCode);
                            _logger.Warn("RefreshCurrentLicense: " + LastErrorDetail);
                            throw new GarsaliaLicenseException(LastErrorDetail, LastErrorCode);
                        }

                        if((int)status <= 0)
                        {
                            LastErrorDetail = GetLicenseStatusString(status);
                            _logger.Warn("RefreshCurrentLicense: " + LastErrorDetail);
                        }

                        bResult = true;
                    }
                    else
                    {
                        LastErrorDetail = GetSdkErrorString(LastErrorCode);
                        _logger.Warn("RefreshCurrentLicense: " + LastErrorDetail);
                    }
                }
                else
                {
                    LastErrorDetail = No_active_license_code_acquired;
                    _logger.Error("RefreshCurrentLicense: " + LastErrorDetail);
                    throw new GarsaliaLicenseActivationRequiredException(LastErrorDetail);
                }
            }

            return bResult;
        }

        /// <summary>
        /// Unlike RefreshCurrentLicense, every failure throws: no connection, fetch failure, status
        /// read failure, and any negative status through InvalidLicenseStatusCheck. A status of 0
        /// is logged and returned. Whitespace registration data is sent as null.
        /// </summary>
        private Shafer.LicenseStatus GetLicenseFromServer(string licenseCode, string registrationData)
        {
            LastErrorCode = oShafer.TestInternetConnection2();
            if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
            {
                LastErrorDetail = No_internet_connection_available__please_activate_manually;
                _logger.Warn("GetLicenseFromServer: " + LastErrorDetail);
                throw new GarsaliaLicenseInternetException(LastErrorDetail);
            }

            if(!string.IsNullOrWhiteSpace(registrationData))
            {
                LastErrorCode = oShafer.GetLicense(licenseCode, registrationData);
            }
            else
            {
                LastErrorCode = oShafer.GetLicense(licenseCode, null);
            }

            if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
            {
                LastErrorDetail = GetSdkErrorString(LastErrorCode);
                _logger.Warn("GetLicenseFromServer: " + LastErrorDetail);
                throw new GarsaliaLicenseException(LastErrorDetail, LastErrorCode);
            }

            Shafer.LicenseStatus status;
            LastErrorCode = oShafer.GetLicenseStatus(out status);
            if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
            {
                LastErrorDetail = GetSdkErrorString(LastErrorCode);
                _logger.Warn("GetLicenseFromServer: " + LastErrorDetail);
                throw new GarsaliaLicenseException(LastErrorDetail, LastErrorCode);
            }

            LastErrorDetail = GetLicenseStatusString(status);
            if((int)status <= 0)
            {
                _logger.Warn("GetLicenseFromServer: " + LastErrorDetail);
                InvalidLicenseStatusCheck(status);
            }

            return status;
        }

        /// <summary>
        /// Uses the SDK's enum text unless it equals the bare enum member name (ignoring case); in
        /// that case the SDK's error-message lookup supplies the text instead.
        /// </summary>
        private string GetSdkErrorString(int ShaferError)
        {
            Shafer.ErrorCodes code = (Shafer.ErrorCodes)ShaferError;
            string sError = "";
            sError = Shafer.ToStringEnums(code);
            if(string.Compare(code.ToString(), sError, StringComparison.OrdinalIgnoreCase) == 0)
            {
                Shafer.GetErrorMessage((int)code, ref sError);
            }
            
            return sError;
        }

        private string GetLicenseStatusString(Shafer.LicenseStatus licenseStatus)
        {
            string status = Shafer.ToStringEnums(licenseStatus);
            return status;
        }

        /// <summary>
        /// Reads the first 2048 bytes of the entry assembly. Offset 60 of the DOS header holds the
        /// file offset of the PE signature, and the COFF TimeDateStamp sits 8 bytes past it (4-byte
        /// signature, 2-byte machine, 2-byte section count); a header offset of 128 reads the stamp
        /// at 136. The stamp is seconds since the Unix epoch in UTC, returned as local time.
        /// </summary>
        private DateTime RetrieveLinkerTimestamp()
        {
            string filePath = Assembly.GetEntryAssembly().Location;
            const int c_PeHeaderOffset = 60;
            const int c_LinkerTimestampOffset = 8;
            var b = new byte[2048];
            Stream s = null;

            try
            {
                s = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                s.Read(b, 0, 2048);
            }
            finally
            {
                if(s != null)
                {
                    s.Close();
                }
            }

            int i = BitConverter.ToInt32(b, c_PeHeaderOffset);
            int secondsSince1970 = BitConverter.ToInt32(b, i + c_LinkerTimestampOffset);
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dt = dt.AddSeconds(secondsSince1970);
            dt = dt.ToLocalTime();
            return dt;
        }

        /// <summary>
        /// File first, SDK second. The file text is used only when it is non-blank and every
        /// character is a letter or digit, so "AB12CD" is returned as is, while "AB12CD\r\n" or an
        /// empty file makes the SDK supply the code. A missing file or a read failure returns ""
        /// without asking the SDK.
        /// </summary>
        private string GetLicenseCode()
        {
            string licenseCode = "";

            // check for data file - use our own path and just check for existence.
            string filePath = Shafer.NalpeironDataLocation + "\\License.txt";
            if(File.Exists(filePath))
            {
                try
                {
                    licenseCode = File.ReadAllText(filePath);
                    if(string.IsNullOrWhiteSpace(licenseCode) || !licenseCode.All(char.IsLetterOrDigit))
                    {
                        LastErrorCode = oShafer.GetLicenseCode(ref licenseCode);
                    }
                }
                catch(Exception)
                {
                    // Can happen if the OS lock the file for write on a standard user account.
                    // The license.txt will exist, but the contents are blank, causing other coding to fail. Return empty.
                    return "";
                }
            }

            return licenseCode;
        }

        /// <summary>
        /// Overwrites the whole file. Write failures are swallowed, so a caller's flow never stops
        /// here.
        /// </summary>
        private void SaveLicenseCode(string LicenseCode)
        {
            // save data file
            string filePath = Shafer.NalpeironDataLocation + "\\License.txt";
            try
            {
                File.WriteAllText(filePath, LicenseCode);
            }
            catch(Exception)
            {
                // cannot write the license file, potentially because we are running under a standard 
                // account that does not have access. We can ignore this error, because we do not always
                // require this file to be present.
            }
        }

        /// <summary>
        /// Stops the timer, ends the SDK session and clears the static flag before deleting files,
        /// so the next InitializeService runs init against the cleaned folder. preserveUserFiles
        /// true keeps .dat and .txt (License.txt); false removes them too.
        /// </summary>
        private void ForceClean(bool preserveUserFiles)
        {
            timer.Stop();

            oShafer.ApplicationEndNSL();

            bLibraryInitComplete = false;

            CleanupLicenseFiles(preserveUserFiles);
        }

        /// <summary>
        /// Checks the Administrator role of the current token; IsAdminGroup separately looks for
        /// the Administrators group SID among the token's claims.
        /// </summary>
        private bool IsElevatedUser()
        {
            bool bResult = false;

            // Get the WindowsIdentity object for the current WindowsPrincipal object.
            WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(currentIdentity);

            // Verify whether the principal has administrative rights.
            if(principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                bResult = true;
            }

            return bResult;
        }

        private bool IsAdminGroup()
        {
            // Check whether the current user carries the Administrators group SID,
            // even when the process is not running elevated.
            bool bResult = false;
            WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(WindowsIdentity.GetCurrent());

            // S-1-5-32-544 is the well-known SID of the built-in Administrators group; the claim
            // value is matched whatever the claim type.
            var adminClaim = principal.Claims.SingleOrDefault(x => x.Value == @"S-1-5-32-544");
            if(adminClaim != null)
            {
                // this is the admin SID
                bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// For admin instances: grant Full Control privileges on the license files to the everyone group.
        /// </summary>
        private void AdminGrantFullControl()
        {
            // Only admins change ACLs. Each file directly in the data folder gets an Allow
            // FullControl rule for the Everyone (World) SID, so standard-user runs can later
            // rewrite it. One try block covers the loop, so the first failing file stops the rest
            // and is only logged.
            try
            {
                bool bElevatedAdmin = IsElevatedUser();
                bool bAdminGroup = IsAdminGroup();
                if(bElevatedAdmin || bAdminGroup)
                {
                    DirectoryInfo info = new DirectoryInfo(Shafer.NalpeironDataLocation);
                    FileSystemAccessRule rule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow);

                    foreach(var current in info.GetFiles())
                    {
                        var dInfo = new DirectoryInfo(current.FullName);
                        var dSecurity = dInfo.GetAccessControl();

                        dSecurity.AddAccessRule(rule);

                        dInfo.SetAccessControl(dSecurity);
                    }
                }
            }
            catch(Exception e)
            {
                _logger.Error("AdminGrantFullControl Exception: " + e.Message);
            }
        }

        private void CleanupLicenseFiles(bool bPreserveExistingData = false)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(Shafer.NalpeironDataLocation);
            // Extensions include the leading dot and match case-sensitively, so "License.LIC"
            // would survive. State files always go; .dat and .txt, License.txt among them, go only
            // when not preserving. Each delete failure is logged and the loop continues.
            var consideredForDeletion = new List<string>(new[] { ".cache", ".lic", ".sinfo" });
            if(!bPreserveExistingData)
            {
                consideredForDeletion.Add(".dat");
                consideredForDeletion.Add(".txt");
            }

            foreach(var current in directoryInfo.GetFiles())
            {
                if(consideredForDeletion.Contains(current.Extension))
                {
                    try
                    {
                        current.Delete();
                    }
                    catch(Exception e)
                    {
                        _logger.Error("CleanupLicenseFiles exception: " + e.Message);
                    }
                }
            }
        }
        #endregion

        /*
         * Called to determine if the machine is currently running under a VM or not.
         */
        public bool IsRunningVM()
        {
            // Logs the type and detail before checking the call's result, then throws on a non-OK
            // code. Any non-zero VmType counts as a virtual machine.
            uint VmType = 0;
            string VmDetail = "";

            LastErrorCode = oShafer.NSLGetVMInfo(ref VmType, ref VmDetail);
            string sResults = VmType.ToString() + " [ " + VmDetail + " ]";
            _logger.Info("IsRunningVM: " + sResults);

            if(LastErrorCode != (int)Shafer.ErrorCodes.OK)
            {
                sResults = GetSdkErrorString(LastErrorCode);
                _logger.Warn("IsRunningVM: " + sResults);
                throw new GarsaliaLicenseException(sResults, LastErrorCode);
            }

            return (VmType != 0);
        }

        public bool IsRemoteSession()
        {
            // With SM_REMOTESESSION (0x1000), GetSystemMetrics returns non-zero when the process
            // runs in a remote session.
            const int SM_REMOTESESSION = 0x1000;
            return GetSystemMetrics(SM_REMOTESESSION) != 0;
        }

        protected bool IsExecutionAllowed()
        {
            // Local sessions are always allowed and take no slot. Remote runs open or create the
            // Global semaphore with 2 slots shared by every process on the machine, then try a
            // zero-wait take: the first two remote runs succeed and a third gets false. On refusal
            // the handle is dropped so cleanup won't release a slot never taken. The handle is
            // static, so a second call in the same process takes another slot.
            bool allowExecution = true;

            if(IsRemoteSession())
            {
                if(LimitRemoteExecutions == null)
                {
                    //Machine-wide named Semaphore limits remote sessions
                    string inspireSemaphoreName = @"Global\InspireRemoteExecutions"; 
                    if(!Semaphore.TryOpenExisting(inspireSemaphoreName, out LimitRemoteExecutions))
                    {
                        bool createdNew=false;
                        LimitRemoteExecutions = new Semaphore(2, 2, inspireSemaphoreName, out createdNew); //Allow up to two remote sessions.
                    }
                }

                allowExecution = LimitRemoteExecutions.WaitOne(0); //Wait zero for an available entry in the semaphore.

                string logMsg = @"Remote Session Execution Allowed Status: " + allowExecution.ToString();
                _logger.Info(logMsg);

                if(!allowExecution)
                {
                    LimitRemoteExecutions = null;
                }
            }

            return allowExecution;
        }

        protected void CleanupRemoteExecutionTracking()
        {
            // Releases one slot when a handle is held. With a null handle (local session, refused
            // run, or IsExecutionAllowed never called) it does nothing.
            LimitRemoteExecutions?.Release(); 
        }
    }
}
