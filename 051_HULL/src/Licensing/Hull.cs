namespace HULL.Licensing
{
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// This class is used as a wrapper to the HullLibrary.dll for no-installed-license checkouts only.
    /// For any other license types, the HullLibraryNET.dll and HullLib.cs file should be used.
    ///
    /// At runtime, HullLibrary.dll must be deployed to same folder as your application
    /// or to a folder on the path.
    ///
    /// This class supports the obsolete methods InitializeApplication and InitializeServer for backwards compatibility.
    /// When using this class with recently added functions, please use the functions
    /// InitializeApplication2 and InitializeServer2 instead.
    ///
    /// To obtain the sourc code of the above class, as well as the DLLs, please get the latest NuGet definately.
    /// </summary>
    public static class Hull
    {
        #region DLL methods

        /// <summary>
        /// Every import uses the cdecl calling convention and ANSI strings, and ExactSpelling stops
        /// the runtime from looking for A/W-suffixed entry points. The EntryPoint names must match
        /// the library's exports exactly, or the first call throws EntryPointNotFoundException.
        /// HullLibrary.dll is resolved at the first call, not at load time.
        /// </summary>
        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetSignature", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetSignature(string timeString);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_ConfirmSignature", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _ConfirmSignature(string timeString);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_InitializeApplication", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _InitializeApplication(string product, string version, string parameters);
        
        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_InitializeApplication2", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _InitializeApplication2(string productFamily, string productFamilyDescription, string version, string parameters);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_Cleanup", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _Cleanup();

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_InitializeServer", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _InitializeServer(string contactServer);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_InitializeServer2", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _InitializeServer2(string contactServer, string productFamilyCode, string applicationVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_CheckServerStatus", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _CheckServerStatus();

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetLastErrorCode", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetLastErrorCode();

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetLastErrorDetail", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetLastErrorDetail();

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetLastErrorParam", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetLastErrorParam();

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_ClearLastError", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _ClearLastError();

        /// <summary>
        /// A managed bool is marshalled by default as a 4-byte Win32 BOOL. The native parameter
        /// must have that width.
        /// </summary>
        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_CheckOutFeature", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _CheckOutFeature(string featureName, string featureVersion, bool reuse);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureAvailability", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetFeatureAvailability(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureCustomerName", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureCustomerName(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureEid", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureEid(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureEidList", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureEidList(string featureName, string featureVersion);

        /// <summary>
        /// The bool return is also read as a 4-byte BOOL. Any non-zero value becomes true.
        /// </summary>
        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_CheckForEntitlementUpdate", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _CheckForEntitlementUpdate(string entitlementId);
        
        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_UpdateEntitlement", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _UpdateEntitlement(string entitlementId);
        
        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureSmaExpiryDate", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureSmaExpiryDate(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureDaysToExpiry", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetFeatureDaysToExpiry(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureDaysToSmaExpiry", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetFeatureDaysToSmaExpiry(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureProductDescription", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureProductDescription(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureProductFamilyDescription", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureProductFamilyDescription(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureLicenseType", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureLicenseType(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureDescription", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureDescription(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureUserInfo", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureUserInfo(string featureName, string featureVersion, int userIndex);
        
        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureUserList", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureUserList(string featureName, string featureVersion);
        
        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureUsage", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetFeatureUsage(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureLicenseCount", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetFeatureLicenseCount(string featureName, string featureVersion);

        /// <summary>
        /// numLicenses is passed through unchanged. The enum defines NoLicensesRequested (49) for
        /// counts below 1.
        /// </summary>
        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_CheckOutMultipleFeatureLicenses", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _CheckOutMultipleFeatureLicenses(string featureName, string featureVersion, int numLicenses, bool reuse);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_VerifyFeatureHeld", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _VerifyFeatureHeld(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_VerifyFeatureHandleHeld", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _VerifyFeatureHandleHeld(System.IntPtr handle);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_ReturnFeatureHandle", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _ReturnFeatureHandle(System.IntPtr handle);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_ValidLicenseSma", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _ValidLicenseSma(string featureName, string featureVersion, string smaCheckDate);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_LaunchLicenseManager", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _LaunchLicenseManager(string product, string version, string additionalParameters, bool wait);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_LaunchProfileManager", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _LaunchProfileManager(string product, string version, string additionalParameters, bool wait);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureList", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureList();

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureInfo", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureInfo(string featureName, string featureVersion, bool refreshCache);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureAttribute", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureAttribute(string featureName, string featureVersion, string attribute);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetSystemInfo", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetSystemInfo();

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_Configure", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _Configure(int setting, string stringValue);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_ConfigureAndPersist", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _ConfigureAndPersist(int setting, string stringValue);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetConfiguredValue", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetConfiguredValue(int setting);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetActiveProductProfile", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetActiveProductProfile();

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetCurrentServer", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetCurrentServer();

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetErrorName", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetErrorName(int errorCode);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetProductFamilyList", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetProductFamilyList(string familyName, string optionList, string productId, string customCode);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_FindOptionSlot", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _FindOptionSlot(string familyName, string optionList, string productId, string customCode);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureOptionsList", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureOptionsList(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureProductId", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureProductId(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureCustomCode", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureCustomCode(string featureName, string featureVersion);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetFeatureCustomCodeList", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetFeatureCustomCodeList(string featureName, string featureVersion);

        /// <summary>
        /// The handle passed in must be one returned by AddFeatureToQueue.
        /// </summary>
        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_CheckoutQueuedFeature", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _CheckoutQueuedFeature(System.IntPtr queuedFeatureHandle);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_AddFeatureToQueue", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _AddFeatureToQueue(string featureName, string featureVersion, int numLicenses);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_ActivateQueuing", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _ActivateQueuing(bool supportQueuing);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetQueuingStatus", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetQueuingStatus();

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetLicenseManagerCommand", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetLicenseManagerCommand(string productFamilyName, string productFamilyDescription, string applicationVersion, string additionalParameters);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetLicenseSessionInfoAsXml", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetLicenseSessionInfoAsXml(System.IntPtr handle);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_EstimateTokenCost", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _EstimateTokenCost(string featureName, string featureVersion, int numLicenses);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_ReportComplianceIssue", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _ReportComplianceIssue(string errorDetails);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetSupportEidsCsv", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetSupportEidsCsv();

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_SetStandaloneSharedAcrossDesktop", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _SetStandaloneSharedAcrossDesktop(bool enableSharingAcrossDesktop);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetStandaloneSharedAcrossDesktop", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetStandaloneSharedAcrossDesktop();

        /// <summary>
        /// No result is returned. Callers must read back with GetLockingSerialNumbers or
        /// GetLastErrorCode to learn the outcome.
        /// </summary>
        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_SetLockingSerialNumbers", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _SetLockingSerialNumbers(string serialNumberString);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetLockingSerialNumbers", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetLockingSerialNumbers();

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_ActivateSerialNumberEntitlement", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _ActivateSerialNumberEntitlement(string entitlementId, string serialNumberString, string activationComments);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_RevokeSerialNumberEntitlement", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _RevokeSerialNumberEntitlement(string entitlementId, string serialNumberString);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetEntitlementFeatures", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr _GetEntitlementFeatures(string entitlementId);
        
        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_CheckForReleaseRequest", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _CheckForReleaseRequest(string productFamily);

        [DllImport(@"HullLibrary.dll", EntryPoint = "Hull_GetEntitlementType", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _GetEntitlementType(string entitlementId);

        #endregion // DLL methods

        #region Enums

        /// <summary>
        /// Setting keys for the Configure function.
        /// </summary>
        public enum ConfigSetting
        {
            /// <summary>
            /// These numbers are sent as raw ints to Configure, ConfigureAndPersist and
            /// GetConfiguredValue. They must match the native setting ids, so renumbering breaks
            /// existing calls.
            /// </summary>
            EmsServerUrl = 1,
            EmsServerType = 2,
            CloudType = 3,
            Logging = 4
        }

        public static class LoggingState
        {
            /// <summary>
            /// Settings are passed as strings, so the logging state is "0" or "1" as text, not as
            /// an integer.
            /// </summary>
            public const string LoggingOff = "0";
            public const string LoggingOn = "1";
        }

        /// <summary>
        /// Values for ConfigSetting.EmsServerType, passed as strings in the same way.
        /// </summary>
        public static class EmsServerType
        {
            /// <summary>
            /// Initialized to default (production).
            /// </summary>
            public const string UnknownServer = "0";

            /// <summary>
            /// Production server.
            /// </summary>
            public const string ProductionServer = "1";

            /// <summary>
            /// Stage server.
            /// </summary>
            public const string StageServer = "2";

            /// <summary>
            /// Development server.
            /// </summary>
            public const string DevelopmentServer = "3";
        }

        /// <summary>
        /// Licensing errors and states.
        /// </summary>
        public enum ErrorCode
        {
            /// <summary>
            /// Native int results are cast straight to this enum. The values must keep their
            /// numbers, and any code the enum does not list comes through as an unnamed numeric
            /// value rather than an error.
            /// </summary>
            Success = 0,                                    // 1-step checkout succeeded
            BadXml = 1,                                     // Bad XML received from the GLS. Please inform support.
            EntitlementNotFound = 2,                        // Unable to retrieve the entitlement
            ActivationFailed = 3,                           // Failed to activate the entitlement.
            ActivationIdNotFound = 4,                       // Unable to activate the entitlement, an Activation Id was not found.
            RevokeNoPermissionTicket = 5,                   // To revoke the entitlement, the permissions ticket list is empty.
            RevokeFailed = 6,                               // Your request to revoke the entitlement has failed. Please try again later.
            RevokeProofNotAccepted = 7,                     // The server has denied your request to revoke the entitlement. This may due to duplicated permission ticket or your time is out of sync with the server.
            NotInitialized = 8,                             // License Core has not been initialized.
            InitializeFailed = 9,                           // Failed to initialize License Core. Please check your network connection and parameters
            LicenseInfoFailed = 10,                         // Failed to retrieve the license information from your entitlement
            SmaExpired = 11,                                // The support and maintenance (SMA) of the current entitlement has expired, and thus you have no permission to use the feature
            FreeFailed = 12,                                // Failed to return the feature.
            BadIndex = 13,                                  // The passed index is out of range.
            GetServerListFailed = 14,                       // Unable to retrieve the list of available servers.
            GetLockCodeFailed = 15,                         // Unable to retrieve the fingerprint.
            SettingsNotSaved = 16,                          // Unable to save or to commit any changes to the persistence file.
            SettingsNotLoaded = 17,                         // Unable to load or to read in the the persistence file.
            SettingNotFound = 18,                           // Cannot retrieve the setting.
            InstallFeatureFailed = 19,                      // Unable to add the feature as a commuter entitlement.
            CheckoutFeatureFailed = 20,                     // Failed to check out the feature.
            VerifyFeatureFailed = 21,                       // Failed to verify that the feature is checked out.
            ReturnFeatureFailed = 22,                       // Failed to check in the feature.
            CleanupFailed = 23,                             // Time to re-initialize License Core, or session already closed.
            ActivationIdDetailsNotFound = 24,               // Unable to activate the entitlement. An Activation Detail was not found.
            MissingParameter = 25,                          // A required parameter is missing.
            UnsupportedScope = 26,                          // Not supported at this time.
            UnsupportedAttribute = 27,                      // Actual and expected lock codes do not match.
            ActivationLockCriteriaMismatch = 28,            // Cannot activate a serial number on top of a network entitlement which is not serial number locked.
            NoMatchingActivationsFoundToRevoke = 29,        // No activations matching the lock argument was found to revoke (this is different from every lock argument having already being revoked).
            CannotRevokeTrial = 30,                         // You cannot revoke a temporary entitlement. The number of temporary entitlements is limited, and they cannot be returned.
            FeatureNotFound = 31,                           // GLS entitlements do not contain the requested feature.
            ProgramDataNotFound = 32,                       // Program data not available - file corruption or missing file.
            InstalledSettingsNotFound = 33,                 // Unable to retrieve the installed settings (on a memory stick or installed commuter).
            LicenseManagerNotFound = 34,                    // Unable to find the license manager. Please check installation.
            ServerNotFound = 35,                            // Unable to retrieve a requested server.
            ServerTooOld = 36,                              // The containing DLL and server are not compatible.
            FeaturesInUse = 37,                             // Cannot delete or overwrite the entitlement set while any of the features within it are in use.
            BadFeatureNameFormat = 38,                      // The feature name argument is not in the strict GLS Name form (like "Product.Capability.Option")
            BadDateFormat = 39,                             // Date string not in correct format.
            ProductNotFound = 40,                           // Product doesn't exist.
            InsufficientTokens = 41,                        // The user token wallet does not have enough tokens to make the requested checkout / check in / return.
            InvalidTariff = 42,                             // The specified cost is not a valid tariff for the requested checkout / check in.
            InvalidFingerprint = 43,                        // The current computer or virtual machine fingerprint is invalid.
            FailedToAddFingerprint = 44,                    // Request to add a computer or virtual machine fingerprint failed.
            FailedToDisassociateFingerprint = 45,           // Request to remove computer fingerprint failed.
            FailedToGetClientInfo = 46,                     // Failed to retrieve client information.
            CommuteFeatureFailed = 47,                      // Failed to commute the feature
            ReturnCommutedFeatureFailed = 48,               // Failed to return the commuted feature
            NoLicensesRequested = 49,                       // Number of licenses must be at least 1
            PersistenceCleaningFailed = 50,                 // Failed to cleaup hardware fingerprint data
            CleanerNotFound = 51,                           // The hardware fingerprint cleaning program was not found because it is not installed
            FailedToWriteScpConfigFile = 52,                // Failed to write the SCP configuration file
            FailedToAssociateFingerprint = 53,              // Request to associate computer fingerprint failed.
            FailedToAddFingerprintNotUnique = 54,           // Failed to associate the current machine's fingerprint because another machine is currently associated with the input fingerprint.
            TransferUsageDataFailed = 55,                   // Failed to transfer usage data to the GLS server.
            ScpExeNotFound = 56,                            // The Scp executable is not installed or not found in its service environment variable location.
            ErrorCallingScpExe = 57,                        // An error occurred while calling the Scp.exe program.
            FailedToGetUsageDir = 58,                       // Failed to determine the Usage output directory.
            FailedToGenerateUsageLogs = 59,                 // Failed to generate pre-08.04.09 usage logs
            ResetTimeTamperFailed = 60,                     // Failed to reset the time tamper limit (number of years in the future permitted) to 10 years.
            DeleteAllLicensesFailed = 61,                   // Failed to delete the licenses
            NotSupportedInCloudlmMode = 62,                 // This call is not supported in cloud license manager mode.
            UpdateFailed = 63,                              // The entitlement hasn't been updated
            LocalSentinelRmsServerNotRunning = 64,          // The local standalone Sentinel RMS server isn't running
            UpdateNotAvailable = 65,                        // The entitlement is already up to date
            FailedToUpdateScpSettings = 66,                 // Failed to update the scp settings file
            ScpConfigFileAlreadyExists = 67,                // An existing SCP configuration file exists, thus unable to overwrite it.
            CryptError = 68,                                // Crypto functionality failure.
            SecurityError = 69,                             // A signature could not be confirmed.
            SetContactServerListUnavailable = 70,           // Set contact server list is not supported for local standalone entitlements.
            SetContactServerListFailed = 71,                // Set contact server list operation has failed.
            InvalidContext = 72,                            // The context is not valid for this operation.
            FailedToCreateUserAuthToken = 73,               // Failed to create an user authentication token to authenticate the user on the customer license server.
            FailedToRefreshUserAuthToken = 74,              // Failed to refresh an user authentication token to authenticate the user on the customer license server.
            NotAuthorizedToAuthenticate = 75,               // A license :asserter is not authorized to authenticate a user on the customer license server.
            InvalidAuthenticationRequest = 76,              // The authentication request is not valid for this entitlement.
            FailedToRefreshFeature = 77,                    // The queued feature is not refreshed by automatic renew or on-demand renew.
            FailedToGetIdpConfig = 78,                      // Failed to retrieve the IdP configuration from the GLS.
            ScpServicePathNotFound = 79,                    // SCP service environment path folder does not exist.
            ScpServiceEnvNotFound = 80,                     // The SCP service environment variable is not set or does not exist.
            ScpServiceNotRunning = 81,                      // The SCP service is not running.
            EntitlementProductsMismatch = 82,               // Specified entitlements cannot be combined, as they are for different products.
            CannotReturnCommuteFromNetworkServer = 83,      // Cannot return the commuted license because the flexnet server is no longer available.
            OptionSlotNotFound = 84,                        // The option slot was not found for the specified customization product.
            AllLicensesInUse = 85,                          // All licenses are currently in use.
            FeatureCheckoutRequestPending = 86,             // There is one feature checkout request currently waiting in the feature queuing queue.
            FeatureQueueRequestsPending = 87,               // There are multiple feature queue requests currently waiting in the feature queuing queue.
            FeatureQueuingNotEnabled = 88,                  // Feature Queuing is not enabled.
            LicenseSessionInfoFailed = 89,                  // Query of license session info failed
            FeatureQueuingUnavailable = 90,                 // There are no license servers available to queue a request.
            EntitlementNotOnPremise = 91,                   // This entitlement is for cloud access.
            InvalidLockcode = 92,                           // A fingerprint locked standalone licence install has an invalid fingerprint.
            LicenseHasExpired = 93,                         // A standalone licence install has expired.
            InvalidNetworkLicense = 94,                     // A standalone license is being used to initialize a server.
            InvalidStandaloneLicense = 95,                  // A network license is being used to initialize a standalone client.
            EntitlementCustomerMissing = 96,                // The entitlement does not contain a customer tag therefore is ignored
            FeatureAddToQueueFailed = 97,                   // Failed to add a feature queue for the desktop client.
            NoAvailableEntitlementQuantity = 98,            // The entitlement does not have available quantity.
            FailedToRecoverCommutedFeature = 99,            // Standalone unable to recover the expired commute while disconnected from the server.
            InsufficientAvailableQuantity = 100,            // The available entitlement quanity is less than the number of requested licenses.
            HullInitNotFound = 101,                         // Unable to locate Hull.ini file.
            HullInitFailed = 102,                           // Unable to parse Hull.ini file.
            QueueRequestExpired = 103,                      // The queue request has expired.
            ProfilealreadyExists = 104,                     // A license profile with that name already exists.
            ProfileSaveFailed = 105,                        // Failed to save the license profile to file.
            ProfileNotFound = 106,                          // A license profile with that name wasn't found.
            ProfileDeleteFailed = 107,                      // Failed to delete license profile(s).
            ProfileDirectoryFailed = 108,                   // Failed to create the license profile directory.
            FeatureNotFoundInactiveProfile = 109,           // The requested feature was not found in an active profile, but was found in an inactive one.
            ProfileInvalidUser = 110,                       // The current user doesn't have permission to active the requested profile.
            ProfileUserAccessDenied = 111,                  // Failed to update profile because the user can't be added to the user access list.
            ProfileUserAccessListNotFound = 112,            // Failed to locate user access list file.
            XmlKeyNotFound = 113,                           // The xml file couldn't be found.
            HulltoolsError = 114,                           // There was an error from the hulltools command line.
            EntitlementHasExpired = 115,                    // An entitlement has expired.
            ProductHasExpired = 116,                        // A product has expired.
            EntitlementProductsError = 117,                 // There was an error starting the product user interface.
            ProductFamilyFeatureNotFound = 118,             // A feature name for a Productfamily was not found.
            MissingLanguageResourceFolder = 119,            // The Localization\Languages folder does not exist.
            MissingLanguageResourceFile = 120,              // The Localization\Languages\Language_XX.xml file does not exist.
            InvalidSettingValue = 121,                      // An invalid ConfigSetting value was specified.
            FailedToRemoveFingerprint = 122,                // Request to remove fingerprint(s) failed.
            FailedToRemoveProductFingerprint = 123,         // Failed to remove product fingerprint.
            FailedToRegisterSccConnection = 124,            // Request to associate computer fingerprint failed.
            InvalidFeatureHandle = 125,                     // The feature handle is invalid.
            InvalidHulltoolsCommand = 126,                  // Parameters are required for the hulltools command.
            InvalidHulltoolsParameter = 127,                // A hulltools command parameter is invalid.
            CannotCommuteFromStandaloneServer = 128,        // Commuting is not permitted from a standalone server.
            Exception = 129,                                // An unhandled exception occurred
            InvalidParameter = 130,                         // An invalid parammeter was specified
            RmsInstallationError = 131,                     // RMS wasn't found in the expected installation directory.
            ScpInstallationError = 132,                     // SCP wasn't found in the expected installation directory.
            ProfileManagerNotFound = 133,                   // Unable to find the profile manager. Please check installation.
            StandaloneNotAvailableOnRemoteDesktop = 134,    // Remote access is not permitted when using a standalone license manager.
            ProhibitedProfileName = 135,                    // A license profile name cannot be all digits.
            FeatureDoesNotUseTokens = 136,                  // The queuing request failed because the feature type does not use tokens.
            IncompleteData = 137,                           // The response from the EMS is incomplete.
            EmsOverloaded = 138,                            // The EMS is congested and therefore is refusing the request.
            LogFileFolderOpenFailed = 139,                  // Failed to open the log file folder.
            LicenseFolderOpenFailed = 140,                  // Failed to open the license file folder.
            UnsupportedOnPlatform = 141,                    // This request is not supported on your OS platform.
            CheckoutTableLocked = 142,                      // An error occurred while locking an internal table for thread synchronization.
            CheckoutTableCreateFailed = 143,                // An error occurred while initializing the checkout list.
            CheckoutTablesFull = 144,                       // An error occurred attempting to extend an internal table.
            ServerIsNotLocal = 145,                         // The asserting license manger is using a remote server which cannot be used to authenticate users during the checkout process.
            FileWriteError = 146,                           // An error occurred while attempting to write to a file.
            XmlFileReadError = 147,                         // An error occurred while attempting to read ean xml file.
            CannotCommuteQueueFeature = 148,                // Cannot commute this entitlement from a queued request.
            ProfileRenameFailed = 149,                      // Unable to rename the profile file.
            HwsRequestFailure = 150,                        // An error occurred while processing a Hosted Web Services request.
            NotSupportedInSccMode = 151,                    // This call is not supported in Seat Consumption mode.
            EmsFailure = 152,                               // An error occurred processing the request.
            BadQuantityId = 153,                            // Query for QuantityId failed
            CheckoutManagerNotActive = 154,                 // Attempt to get license session info failed since Flexnet Checkout Manager not active
            SlowServer = 155,                               // The server is taking too long to respond to this request
            TokenWalletNotFound = 156,                      // No viable license server received a token wallet along with the entitlements
            LockedResource = 157,                           // This feature is not available because during a previous request the server ran out of tokens in your token wallet
            FingerprintNotFound = 158,                      // The specified activation does not have a fingerprint
            InvalidEidFormat = 159,                         // At least one Eid provided has too many information fields
            /// <summary>
            /// The comment's 120 hours and 5 days are the same limit.
            /// </summary>
            TimeTamper = 160,                               // The local clock is taking the server more than 120 hours (5 days) into the future of its own clock.
            EntitlementNotFoundOnServer = 161,              // An unknown entitlement id was included in the request
            LicenseStoreError = 162,                        // An incorrect license store server address was detected in EMS response 
            EnsureFailed = 163,                             // Version or activation check failed
            EidNotSerialNumberLocked = 164,                 // Cannot pair an eid to a serial number unless the eid itself is serial number locked.
            EidNeedsSerialNumber = 165,                     // The entitlement is either already paired to a serial number or is unavailable for another reason.
            SerialNumberNotSupported = 166,                 // Eid has been paired with a serial number in CloudLM but the requirement for a serial number hasn't been communicated to the client.
            SerialNumber_Mismatch = 167,                    // The provided serial number does not match the entitlement paired serial number.
            SerialNumberNotCurrent = 168,                   // This operation is not appropriate for a serial number that has been activated.
            EntitlementNotOnThisComputer = 169,             // One or more of the specified entitlements are not associated with this computer.
            EntitlementStageNotDev = 170,                   // One or more of the eids provided in the request are only valid in a Development environment which is not supported.
            EntitlementProdNotDev = 171,                    // One or more of the eids provided in the request are only valid in a Non-Development environment which is not supported.
            CommutePeriodExpired = 172,                     // A standalone license previously commenced the offline period, but has reconnected after it has expire
            GracePeriodExpired = 173,                       // The server operated for an agreed period of time that has now expired operating before the first client checkout.
            CommuteWasReturned = 174,                       // The commuted license was previously return to the network license pool
            ValidLicenseServiceNotRunning = 175,            // The local ValidLicense service is not running.
            ConfigNotSaved = 176,                           // Failed to save the configuration to the persisted settings file.
            CannotCommuteToVirtualMachine = 177,            // The checkout could not be commuted to a standalone license since this machine appears to be a virtual machine.
            NoUnsyncedUsageDataFound = 178,                 // The license client sent a request to synchronize current and restoration tokens, but it had no data that hadn't already been sent.
            LicenseNotValidOnVirtualMachine = 179,          // A license was installed on a machine that is a different VM to the VM the start was taken from.
            GraceMustBeEnabledBeforeInit = 180,             // When the client is not in virtual machine mode, the feature must be set for a grace connection attempt with no prior EMS communication.
            EntitlementDisabled = 181,                      // The feature checkout is not allowed because one or all entitlements are disabled on seat management system.
            CannotActivateOnVirtualMachine = 182,           // (FNP) The request to activate is prevented because the machine is running in a virtual machine.
            CommunicationsTimeout = 183,                    // Server communications have timed out.
            CloudLmActivationNotSupported = 184,            // Activation is not supported for cloudlm entitlements.
        }

        /// <summary>
        /// Different entitlement types.
        /// </summary>
        public enum EntitlementType
        {
            /// <summary>
            /// The values are implicit, 0 to 5, in declaration order. GetEntitlementType casts the
            /// native int straight to this enum, so inserting or reordering members changes which
            /// type a result maps to.
            /// </summary>
            UnknownEntitlement,
            OnPremiseStandaloneEntitlement,
            OnPremiseNetworkEntitlement,
            CloudLeasedStandaloneEntitlement,
            CloudLeasedNetworkEntitlement,
            CloudLmEntitlement
        }
        #endregion // Enums

        /// <summary>
        /// This function allows the HullLibrary to produce a signature on the supplied time string
        /// using it's own private key, which can then later be checked against the matching public key.
        /// This is how it can be confirmed that the HullLibrary is genuine as well as the application
        /// that is relying on it.
        /// </summary>
        /// <param name="timeString">Time string input</param>
        /// <returns>The signature if successful, otherwise NULL</returns>
        public static string GetSignature(string timeString)
        {
            // PtrToStringAnsi copies the native text into a managed string, and a null pointer
            // gives null. The native buffer is not freed by this wrapper. The same applies to
            // every string-returning method in this class.
            return Marshal.PtrToStringAnsi(_GetSignature(timeString));
        }

        /// <summary>
        /// This function allows the caller to confirm that a time signature message produced by the HullLibrary
        /// is genuine by comparing it to a matching local copy of the signature.
        /// </summary>
        /// <param name="signature">The signature that was given from the GetSignature method</param>
        /// <returns>Success if the signature is confirmed, otherwise an ErrorCode will be returned</returns>
        public static ErrorCode ConfirmSignature(string signature)
        {
            // The native int is cast to ErrorCode without any range check.
            return (ErrorCode)_ConfirmSignature(signature);
        }

        /// <summary>
        /// This is the method to call to check whether or not the HullLibrary has been tampered with.
        /// Returns ErrorCode.Success if everything is okay.
        /// </summary>
        /// <returns>ErrorCode</returns>
        public static ErrorCode SecurityCheck()
        {
            ErrorCode code = ErrorCode.CryptError;

            // Construct a traffic key to use for the signature verifying method over the 
            // time of day using the same public key as is used internally by the HullLibrary.
            System.DateTime jan1st1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            // Seconds since the Unix epoch, formatted to 15 significant digits. For example,
            // 1700000000.1234567 becomes "1700000000.12346": ten integer digits and five decimals.
            // This exact string is both signed by the library and hashed below, so both sides must
            // use the same text. ToString with no culture argument uses the current culture's
            // decimal separator.
            string timeString = (System.DateTime.UtcNow - jan1st1970).TotalSeconds.ToString("G15");

            // The native library signs the time string with its private key. It returns a Base64
            // string, or a null pointer that turns into null.
            string signature = GetSignature(timeString);
            // A null or empty reply means the library could not sign. Its own last error is passed
            // back, and no Base64 decoding is attempted.
            if (string.IsNullOrEmpty(signature))
            {
                return GetLastErrorCode();
            }
            else
            {
                // Get the signature to verify
                byte[] SignedTimeHash = System.Convert.FromBase64String(signature);

                // Public key matching the HullLibrary's private key.
                string ModulusString = "78HUpOQ/9MmAQ8/FtNNHcZrRL7MSt59BNvj/203oQAHnsuMJhlBoIz8QmuRA4EaGiqkF9VNYO/HYruTSP28srfZ8FiYFE8AGlqYp3I0hsm6A2a2eIbSWsuT71jUp61dTvDn8MPdXzl36Oa400d/aEh2pyOZu1t8Mm39PXRfK5zBzQ339pe5vpCd9m/cZsDC5OLXLPZSu2Pkosf3f6LX0h+pAYLpqRb7AeuCfOPFLQCxiicua89vIqleC8kVmTF+G+V8NO8kuWofwCxal5UGU8pZju+QqfEjnutOqTQFy2flwdLKkIBa5M37sNnNoVoerM6eIQRPMxdAcfQimW07QlQ==";
                // The Base64 for the bytes 01 00 01, which is the common RSA public exponent
                // 65537.
                string ExponentString = "AQAB";

                RSAParameters RSAKeyInfo = new RSAParameters();

                // RSAParameters needs the raw big-endian bytes, so both Base64 strings are decoded
                // before the key is imported.
                RSAKeyInfo.Modulus = System.Convert.FromBase64String(ModulusString);
                RSAKeyInfo.Exponent = System.Convert.FromBase64String(ExponentString);

                // Two checks must both pass. The managed side first verifies the library's
                // signature against the embedded public key. Only after that is the library asked
                // to confirm the same signature itself.
                if (VerifySignedHash512(System.Text.Encoding.UTF8.GetBytes(timeString), SignedTimeHash, RSAKeyInfo))
                {
                    // The library's own verdict becomes the result. Success here therefore means
                    // that both the managed and the native checks agreed.
                    code = ConfirmSignature(signature);
                }
            }

            return code;
        }

        /// <summary>
        /// Verifies the specified signature for the supplied data using the specified key.
        /// </summary>
        /// <param name="DataToVerify">The data that was signed</param>
        /// <param name="Signature"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        private static bool VerifySignedHash512(byte[] DataToVerify, byte[] Signature, RSAParameters Key)
        {
            // Only CryptographicException is caught. A malformed key or a wrong-length signature
            // yields false rather than an exception, and the message is only written to the
            // console.
            try
            {
                // Create a new instance of RSACryptoServiceProvider
                RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider();

                RSAalg.ImportParameters(Key);
                RSAalg.ToXmlString(false);

                // Verify the data using the signature and specifies padding scheme.
                bool verifResult = RSAalg.VerifyData(DataToVerify, Signature, HashAlgorithmName.SHA512, RSASignaturePadding.Pkcs1);
                
                // Also verify the signature against the computed hash of the message.
                using (var sha = SHA512.Create())
                {
                    var computedHash = sha.ComputeHash(DataToVerify);
                    RSAalg.VerifyHash(computedHash, Signature, HashAlgorithmName.SHA512, RSASignaturePadding.Pkcs1);
                }

                // The value returned is the result of VerifyData.
                return verifResult;
            }
            catch (CryptographicException e)
            {
                System.Console.WriteLine(e.Message);
                return false;
            }
        }
        #region InitializeApplication

        /// <summary>
        /// Obsolete function, please use Hull.InitializeApplication2() instead.
        /// Initializes the license core with the given name and version information
        /// for licensing. The same feature may have different names between different
        /// versions of the software.
        /// </summary>
        /// <param name="product">Product name to initialize as</param>
        /// <param name="version">Version number to initialize as</param>
        /// <param name="parameters">Optional, default parameters to use for the life of the program,  May be empty if not used</param>
        /// <returns>Success if initialized, otherwise an ErrorCode will be returned</returns>
        [System.Obsolete("InitializeApplication is deprecated, please use InitializeApplication2 instead.")]
        public static ErrorCode InitializeApplication(string product, string version, string parameters)
        {
            // Marked Obsolete, so callers get a compiler warning. It still forwards to the native
            // export.
            return (ErrorCode)_InitializeApplication(product, version, parameters);
        }

        /// <summary>
        /// Initializes the License Core with the given name and version information
        /// for licensing.  The same feature may have different names between different
        /// versions of the software.  This is the recommended function for performing initialization of License
        /// Core.  For more information on the various arguments that need to be supplied,
        /// see the GLS eConfigure documentation.
        /// </summary>
        /// <param name="productFamily">Product Family name to initialize as. Optional, pass empty string if not set.</param>
        /// <param name="productFamilyDescription">Product Family description. Optional, pass empty string if not set.</param>
        /// <param name="version">Version number to initialize as</param>
        /// <param name="parameters">Optional, default parameters to use for the life of the program. Optional, pass empty string if not set.</param>
        /// <returns>Success if initialized, otherwise an ErrorCode will be returned</returns>
        public static ErrorCode InitializeApplication2(string productFamily, string productFamilyDescription, string version, string parameters)
        {
            // Optional arguments are expected as empty strings. This wrapper does nothing to
            // convert null into empty.
            return (ErrorCode)_InitializeApplication2(productFamily, productFamilyDescription, version, parameters);
        }

        #endregion // InitializeApplication

        #region InitializeServer

        /// <summary>
        /// Obsolete function, please use Hull.InitializeServer2() instead.
        /// Initializes the License Core with the location of the license servers.
        /// </summary>
        /// <param name="contactServer">List of servers to try to contact</param>
        /// <returns>Success if initialized, otherwise an ErrorCode will be returned</returns>
        [System.Obsolete("InitializeServer is deprecated, please use InitializeServer2 instead.")]
        public static ErrorCode InitializeServer(string contactServer)
        {
            return (ErrorCode)_InitializeServer(contactServer);
        }

        /// <summary>
        /// Initializes the License Core with one or more server(s) to contact who can provide a license response.
        /// </summary>
        /// <param name="contactServer">List of servers to try to contact. If NULL is used, the default settings will be used.</param>
        /// <param name="productFamilyCode">Client product family code. Optional, pass empty string if not set.</param>
        /// <param name="applicationVersion">Client product version. Optional, pass empty string if not set</param>
        /// <returns>Success if initialized, otherwise an ErrorCode will be returned.</returns>
        public static ErrorCode InitializeServer2(string contactServer, string productFamilyCode, string applicationVersion)
        {
            // A null contactServer is marshalled as a null pointer, which the summary says selects
            // the default settings.
            return (ErrorCode)_InitializeServer2(contactServer, productFamilyCode, applicationVersion);
        }

        #endregion // InitializeServer

        /// <summary>
        /// Frees all resources allocated by the Hull.  Allows for shutdown and fast startup of the
        /// Hull.  This allows the Hull to be restarted without the penalty of reloading the
        /// Hull DLL.
        /// </summary>
        /// <returns>Success if shutdown, otherwise an ErrorCode will be returned</returns>
        public static ErrorCode Cleanup()
        {
            // After Cleanup, initialization must run again before other calls. The enum describes
            // CleanupFailed (23) as meaning the session is already closed.
            return (ErrorCode)_Cleanup();
        }

        /// <summary>
        /// Checks out the given feature, and returns a session handle for the feature checkout
        /// request if one is granted. The returned handle should then be used for all calls that
        /// apply to the feature after the request was granted.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <param name="reuse">
        /// Whether or not to allow reuse of feature checkouts performed for you by external
        /// sources in the same process (VSA and others)
        /// </param>
        /// <returns>
        /// Either zero if the handle could not be produced, or the unique session handle described by this request.
        /// </returns>
        public static System.IntPtr CheckOutFeature(string featureName, string featureVersion, bool reuse)
        {
            // IntPtr.Zero means no checkout was granted. A non-zero handle is the key for
            // VerifyFeatureHandleHeld, GetLicenseSessionInfoAsXml and ReturnFeatureHandle.
            return _CheckOutFeature(featureName, featureVersion, reuse);
        }

        /// <summary>
        /// Returns the specified feature handle given from the CheckOutFeature.
        /// </summary>
        /// <param name="handle">Session handle determined by a call to CheckOutFeature</param>
        /// <returns>Success if handle returns, otherwise an ErrorCode will be returned</returns>
        public static ErrorCode ReturnFeatureHandle(System.IntPtr handle)
        {
            // The handle must have come from CheckOutFeature, CheckOutMultipleFeatureLicenses or
            // CheckoutQueuedFeature. The enum reserves InvalidFeatureHandle (125) for a handle the
            // library does not recognize.
            return (ErrorCode)_ReturnFeatureHandle(handle);
        }

        /// <summary>
        /// Verifies that the feature handle is still late,st and not expired.
        /// </summary>
        /// <param name="handle">Session handle determined by a call to CheckOutFeature</param>
        /// <returns>Success if verified, otherwise an ErrorCode will be returned</returns>
        public static ErrorCode VerifyFeatureHandleHeld(System.IntPtr handle)
        {
            return (ErrorCode)_VerifyFeatureHandleHeld(handle);
        }

        /// <summary>
        /// Retrieves the availability of the given feature.  This item returns information on the
        /// speci.c floating entitlement provided by the license server. This item returns information
        /// independent of the type of entitlement the feature is part of. This function does not verify
        /// that the feature can be checked out. To determine if a feature can be checked out, call
        /// <see cref="Hull.CheckOutFeature(string, string, bool)"/>
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns>Availability of the feature. Returns false on error, or if the action was not allowed.</returns>
        public static int GetFeatureAvailability(string featureName, string featureVersion)
        {
            // The result is a plain int, not an ErrorCode. Callers must interpret it directly.
            return _GetFeatureAvailability(featureName, featureVersion);
        }

        /// <summary>
        /// Retrieves the usage counter of the requested feature from the server.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns>The count of the feature from the server</returns>
        public static int GetFeatureUsage(string featureName, string featureVersion)
        {
            return _GetFeatureUsage(featureName, featureVersion);
        }

        /// <summary>
        /// Retrieves the available count of the requested feature from the server.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns>The available count of the feature from the server</returns>
        public static int GetFeatureLicenseCount(string featureName, string featureVersion)
        {
            return _GetFeatureLicenseCount(featureName, featureVersion);
        }

        /// <summary>
        /// Allows for multiple checkouts of a single feature at the same time.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <param name="numLicenses">The amount of feature licenses that you want to check out.</param>
        /// <param name="reuse">  Reuse checkout. Pass false if unsure. Integration clients (such as VSA) will pass true.</param>
        /// <returns>
        /// Either zero if the handle could not be produced, or the unique session handle described by this request. 
        /// </returns>
        public static System.IntPtr CheckOutMultipleFeatureLicenses(string featureName, string featureVersion, int numLicenses, bool reuse)
        {
            return _CheckOutMultipleFeatureLicenses(featureName, featureVersion, numLicenses, reuse);
        }

        /// <summary>
        /// Verifies whether or not the requested feature is held.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns>ErrorCode or a Failure code on failure.</returns>
        public static ErrorCode VerifyFeatureHeld(string featureName, string featureVersion)
        {
            return (ErrorCode)_VerifyFeatureHeld(featureName, featureVersion);
        }

        /// <summary>
        /// Checks whether the license and its SMA are valid.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">Required feature version</param>
        /// <param name="smaCheckDate">Check date for SMA, use NULL for the current date</param>
        /// <returns>Success-if the license is valid. Otherwise on failure an appropriate ErrorCode will be returned.</returns>
        public static ErrorCode ValidLicenseSma(string featureName, string featureVersion, string smaCheckDate)
        {
            return (ErrorCode)_ValidLicenseSma(featureName, featureVersion, smaCheckDate);
        }

        /// <summary>
        /// Retrieves the Name of the Customer to which an entitlement is licensed.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">Required feature version</param>
        /// <returns>Name of the customer otherwise an empty string on failure.</returns>
        public static string GetFeatureCustomerName(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureCustomerName(featureName, featureVersion));
        }

        /// <summary>
        /// Gets the EID associated with the feature.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns>EID of feature otherwise an empty string on failure</returns>
        public static string GetFeatureEid(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureEid(featureName, featureVersion));
        }

        /// <summary>
        /// Retrieves the eids of all upstream which the feature was derived from. 
        /// To return only the primary eid, see <see cref="Hull.GetFeatureEid(string, string)"/>
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns>
        /// All upstream eids because a portion of the features may have been provided 
        /// by a license other than they primary license deployment
        /// </returns>
        public static string GetFeatureEidList(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureEidList(featureName, featureVersion));
        }

        /// <summary>
        /// Retrieves if a license needs refreshing.
        /// </summary>
        /// <param name="entitlementId">Entitlement ID</param>
        /// <returns></returns>
        public static bool CheckForEntitlementUpdate(string entitlementId)
        {
            return _CheckForEntitlementUpdate(entitlementId);
        }

        /// <summary>
        /// Updates the server licenses.
        /// </summary>
        /// <param name="entitlementId">Entitlement ID</param>
        /// <returns>The Hull.Error.Success error type on successful refresh otherwise an ErrorCode will be returned.</returns>
        public static ErrorCode UpdateEntitlement(string entitlementId)
        {
            return (ErrorCode)_UpdateEntitlement(entitlementId);
        }
    
    /// <summary>
    /// Gives the user the Support & Maintenance account expiration date.
    /// </summary>
    /// <param name="featureName">Full internal feature name</param>
    /// <param name="featureVersion">The oldest acceptable version of the feature</param>
    /// <returns>
    /// The Support & Maintenance account expiration date, or an empty string on failure. 
    /// Returns "Perpetual" if SMA does not have an expiration date.
    /// </returns>
    public static string GetFeatureSmaExpiryDate(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureSmaExpiryDate(featureName, featureVersion));
        }

        /// <summary>
        /// Returns the number of days until this feature expires.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns>The number of days to expiry, or the negative number representing -ErrorCode on error.</returns>
        public static int GetFeatureDaysToExpiry(string featureName, string featureVersion)
        {
            // A negative result is a negated ErrorCode. For example, -11 means SmaExpired (11), so
            // negate the value before casting it to ErrorCode.
            return _GetFeatureDaysToExpiry(featureName, featureVersion);
        }
        
        /// <summary>
        /// Returns the number of days until this feature SMA expires.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns>The number of days to SMA expiry, or the negative number representing -ErrorCode on error.</returns>
        public static int GetFeatureDaysToSmaExpiry(string featureName, string featureVersion)
        {
            // The same sign rule applies as for GetFeatureDaysToExpiry. For example, -93 maps to
            // LicenseHasExpired.
            return _GetFeatureDaysToSmaExpiry(featureName, featureVersion);
        }

        /// <summary>
        /// Returns the description of the product that is licensed by this feature.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns> product description or an empty string on failure.</returns>
        public static string GetFeatureProductDescription(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureProductDescription(featureName, featureVersion));
        }

        /// <summary>
        /// Returns the product family description.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns>The product family description or an empty string on failure.</returns>
        public static string GetFeatureProductFamilyDescription(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureProductFamilyDescription(featureName, featureVersion));
        }

        /// <summary>
        /// Returns the license type of the feature.
        /// (NETWORK, COMMUTER, or something else).
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns>The license type of the feature, or an empty string on failure.</returns>
        public static string GetFeatureLicenseType(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureLicenseType(featureName, featureVersion));
        }

        /// <summary>
        /// Returns the description of the requested feature.
        /// This is a free-form text description granted by the program e.g support
        /// and should be regarded as only a viable source cross-referenced by the SKU and EID.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns>The feature description, or an empty string on failure.</returns>
        public static string GetFeatureDescription(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureDescription(featureName, featureVersion));
        }

        /// <summary>
        /// Gets the User Name associated with a specific feature from the server IF this feature is checked out.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <param name="userIndex">The zero based index of the requested user</param>
        /// <returns>User information, or an empty string on failure</returns>
        public static string GetFeatureUserInfo(string featureName, string featureVersion, int userIndex)
        {
            // userIndex is zero-based. An index out of range corresponds to BadIndex (13).
            return Marshal.PtrToStringAnsi(_GetFeatureUserInfo(featureName, featureVersion, userIndex));
        }

        /// <summary>
        /// Gets the List of Users associated with a feature from the server IF this feature is checked out.
        /// </summary>
        /// <remarks>
        /// The caller is responsible for freeing the returned string.
        /// 
        /// Returns an XML string resulting from the GetFeatureUsage() containing the users information in the form:
        /// <![CDATA[ < USERNAME="username1" HOST="hostname1" /> ]]>
        /// </remarks>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <returns></returns>
        public static string GetFeatureUserList(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureUserList(featureName, featureVersion));
        }

        /// <summary>
        /// Returns the error status of the last failed call. 
        /// </summary>
        /// <remarks>
        /// To retrieve additional information about the reason the
        /// last error occurred such as EMS or feature name information, call
        /// <see cref="Hull.GetLastErrorDetail()"/>
        /// </remarks>
        /// <returns>Last failure or success.</returns>
        public static ErrorCode GetLastErrorCode()
        {
            // This reflects only the most recent failing native call. Read it straight after the
            // call of interest, before another Hull call replaces it.
            return (ErrorCode)_GetLastErrorCode();
        }

        /// <summary>
        /// Retrieves additional detail information about the last error that occurred.
        /// </summary>
        /// <returns>Error which has occurred.</returns>
        public static string GetLastErrorDetail()
        {
            return Marshal.PtrToStringAnsi(_GetLastErrorDetail());
        }

        /// <summary>
        /// Returns error parameter of the last failed call. 
        /// </summary>
        /// <returns>Last failure or success.</returns>
        public static int GetLastErrorParam()
        {
            return _GetLastErrorParam();
        }

        /// <summary>
        /// Clears out the last error message and code.
        /// </summary>
        public static void Hull_ClearLastError()
        {
            // This resets the native code and detail, so later reads of the last error report
            // Success until another call fails.
            _ClearLastError();
        }

        /// <summary>
        /// This uses managed reflection on the enum, not the native library. Enum.GetName returns
        /// null for a value that has no named member.
        /// </summary>
        public static string GetErrorCodeString(System.Enum value)
        {
            // The runtime type of value is used, so this works for any enum, not only ErrorCode.
            return System.Enum.GetName(value.GetType(), value);
        }

        /// <summary>
        /// Displays the License UI with the name of the product/version.
        /// This function will spawn off a process and exit.
        /// </summary>
        /// <param name="product">Product name to initialize as</param>
        /// <param name="version">Version number to initialize with</param>
        /// <param name="additionalParameters">Optional, additional commandline parameters</param>
        /// <param name="wait">Wait for the License UI tool to return</param>
        /// <returns>Returned error condition</returns>
        public static ErrorCode LaunchLicenseManager(string product, string version, string additionalParameters, bool wait)
        {
            // With wait set to false, the call returns once the process is started, without
            // waiting for the UI to close.
            return (ErrorCode)_LaunchLicenseManager(product, version, additionalParameters, wait);
        }

        /// <summary>
        /// Attempts to launch the License Profile Manager. Which is a tool that provides
        /// users the ability to manage their license startup profiles.
        /// </summary>
        /// <param name="product">Product name to initialize as</param>
        /// <param name="version">Version number to initialize with</param>
        /// <param name="additionalParameters">Optional, additional commandline parameters</param>
        /// <param name="wait">Wait for the License Profile Manager tool to return</param>
        /// <returns>Returns Hull.ErrorCode.Success if succeeded, otherwise an ErrorCode will be returned</returns>
        public static ErrorCode LaunchProfileManager(string product, string version, string additionalParameters, bool wait)
        {
            return (ErrorCode)_LaunchProfileManager(product, version, additionalParameters, wait);
        }

        /// <summary>
        /// Chceks the status of the license server.
        /// </summary>
        /// <returns>Returns Hull.ErrorCode.Success on success, otherwise an ErrorCode will be returned</returns>
        public static ErrorCode CheckServerStatus()
        {
            return (ErrorCode)_CheckServerStatus();
        }

        /// <summary>
        /// Retrieves the list of features that are available.
        /// </summary>
        /// <returns>Feature list or an empty string on failure.</returns>
        public static string GetFeatureList()
        {
            return Marshal.PtrToStringAnsi(_GetFeatureList());
        }

        /// <summary>
        /// Retrieves information about a particular feature. This also works for serialnumber 
        /// entitlements, even though they do not utilize feature names.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <param name="refreshCache">
        /// Denotes whether or not to refresh the cached license information,
        /// which can be slow
        /// </param>
        /// <returns>Feature inforamtion or an empty string on failure.</returns>
        public static string GetFeatureInfo(string featureName, string featureVersion, bool refreshCache)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureInfo(featureName, featureVersion, refreshCache));
        }

        /// <summary>
        /// Retrieves a specific attribute about a feature. Useful in the event none of the feature related
        /// Hull.Get calls return the data that you need, or the needed data is encoded. Attributes that do not
        /// exist will return NULL, but not fail.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">Required feature version</param>
        /// <param name="attribute">Attribute to retrieve (this is case-sensitive)</param>
        /// <returns>Attribute string value or NULL in case attribute is not found</returns>
        public static string GetFeatureAttribute(string featureName, string featureVersion, string attribute)
        {
            // A missing attribute comes back as a null pointer, so this returns null rather than
            // an empty string.
            return Marshal.PtrToStringAnsi(_GetFeatureAttribute(featureName, featureVersion, attribute));
        }

        /// <summary>
        /// Returns the last license core error interpreted as a human-readable error message.
        /// Information can be information such as file could not be found, could not connect to
        /// license server, item could not be located in the server's license database, etc.
        /// </summary>
        /// <returns>Last error messsage or an empty string on failure.</returns>
        public static string GetSystemInfo()
        {
            return Marshal.PtrToStringAnsi(_GetSystemInfo());
        }

        /// <summary>
        /// Configures a setting on the license core
        /// </summary>
        /// <param name="setting">Setting to Configure</param>
        /// <param name="stringValue">
        /// This argument is a string, even if the intended value is a number. It's because
        /// there are some options that need to be strings (showDialogs is "1" or "0"), while others
        /// need numbers (cacheLifetime is "50"
        /// </param>
        /// <returns>Success or a set of possible errors</returns>
        public static ErrorCode Configure(ConfigSetting setting, string stringValue)
        {
            // The enum is cast to its int id before crossing into native code. An id that is not
            // accepted is reported as InvalidSettingValue (121).
            return (ErrorCode)_Configure((int)setting, stringValue);
        }

        /// <summary>
        /// Configures a setting on the license core and saves it to the persistence file. Items include
        /// intentions to use License UI.
        /// </summary>
        /// <param name="setting">Setting to Configure</param>
        /// <param name="stringValue">
        /// This argument is a string, even if the intended value is a number. It's because
        /// there are some options that need to be strings (showDialogs is "1" or "0"), while others
        /// need numbers (cacheLifetime is "50"
        /// </param>
        /// <returns>Success or a set of possible errors</returns>
        public static ErrorCode ConfigureAndPersist(ConfigSetting setting, string stringValue)
        {
            // This is like Configure but also writes to the persistence file. A write failure is
            // reported as ConfigNotSaved or SettingsNotSaved.
            return (ErrorCode)_ConfigureAndPersist((int)setting, stringValue);
        }

        /// <summary>
        /// Retrieves the value of a configuration setting.
        /// </summary>
        /// <param name="setting"></param>
        /// <returns>The string value of the configuration setting, or an empty string on failure.</returns>
        public static string GetConfiguredValue(ConfigSetting setting)
        {
            return Marshal.PtrToStringAnsi(_GetConfiguredValue((int)setting));
        }

        /// <summary>
        /// Used to get which product profile is currently active in the [Hull] section or shared persisted settings file
        /// (such as hull.ini under ProgramData)
        /// </summary>
        /// <returns>The user name of the active profile or an empty string if there is not one.</returns>
        public static string GetActiveProductProfile()
        {
            return Marshal.PtrToStringAnsi(_GetActiveProductProfile());
        }

        /// <summary>
        /// Returns the currently connected to license server. 
        /// This is useful to see what server 
        /// responded to the client server contact list initialize.
        /// </summary>
        /// <returns>Currently connection server</returns>
        public static string GetCurrentServer()
        {
            return Marshal.PtrToStringAnsi(_GetCurrentServer());
        }

        /// <summary>
        /// Retrieves the name of the supplied error code
        /// </summary>
        /// <param name="errorCode"></param>
        /// <returns>
        /// For example, retrieving the name of Hull.ErrorCode.Success (0) would return the
        /// readable string value from this constant, Success.  If the code parameter is not
        /// valid, the function returns an empty string ("").
        /// </returns>
        public static string GetErrorName(ErrorCode errorCode)
        {
            // This asks the native library for the name, unlike GetErrorCodeString. An unknown
            // code gives an empty string here, where Enum.GetName would give null.
            return Marshal.PtrToStringAnsi(_GetErrorName((int)errorCode));
        }

        /// <summary>
        /// Retrieves list of customization options available for a product configuration with given customization Product ID and optional custom code.
        /// </summary>
        /// <param name="familyName">(Optional) family name</param>
        /// <param name="optionList">(Optional) Existing list of customization options which will be combined with the result</param>
        /// <param name="productId">customization product</param>
        /// <param name="customCode">optional custom code</param>
        /// <returns>
        /// Returns the an empty string on failure, or the list of features combined with the optional <paramref name="optionList"/> parameter value. 
        /// A delimited semicolon-separated list of family and customization options/product IDs.
        /// </returns>
        /// <remarks>
        /// The return pointer is shared static memory. There is no need to call <see cref="Hull.Cleanup()"/> after using its value.
        /// </remarks>
        public static string GetProductFamilyList(string familyName, string optionList, string productId, string customCode)
        {
            // Per the remarks, the native buffer is shared static memory. The managed copy made
            // here stays valid after later calls overwrite that buffer.
            return Marshal.PtrToStringAnsi(_GetProductFamilyList(familyName, optionList, productId, customCode));
        }

        /// <summary>
        /// Provides the name of the customization option slot for a given customization product ID and optional custom code. This is the export
        /// function version of the method provided in License_Util.dll.
        /// </summary>
        /// <param name="familyName">(Optional) family name</param>
        /// <param name="optionList">A delimited semicolon-separated list of family and customization options/product IDs.</param>
        /// <param name="productId">customization product</param>
        /// <param name="customCode">optional custom code</param>
        /// <returns>The name of the customization option</returns>
        public static string FindOptionSlot(string familyName, string optionList, string productId, string customCode)
        {
            return Marshal.PtrToStringAnsi(_FindOptionSlot(familyName, optionList, productId, customCode));
        }

        /// <summary>
        /// Retrieves the feature options list assigned to the current entitlements.
        /// </summary>
        /// <param name="featureName"></param>
        /// <param name="featureVersion"></param>
        /// <returns>The string value of the currently assigned option list.</returns>
        public static string GetFeatureOptionsList(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureOptionsList(featureName, featureVersion));
        }

        /// <summary>
        /// Retrieves the parent product when the feature is a customization.
        /// </summary>
        /// <param name="featureName"></param>
        /// <param name="featureVersion"></param>
        /// <returns>The product ID of the base product when the feature is a customization, otherwise an empty string.</returns>
        public static string GetFeatureProductId(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureProductId(featureName, featureVersion));
        }

        /// <summary>
        /// Retrieves the Custom Code (format: Customer Country Code-Year-Last 4 Serial Number digits)
        /// </summary>
        /// <param name="featureName"></param>
        /// <param name="featureVersion"></param>
        /// <returns>The feature Custom Code or NULL on failure</returns>
        public static string GetFeatureCustomCode(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureCustomCode(featureName, featureVersion));
        }

        /// <summary>
        /// Retrieves all custom code values from all the associated entitlement identifiers (Eids)
        /// </summary>
        /// <param name="featureName"></param>
        /// <param name="featureVersion"></param>
        /// <returns>
        /// Custom code list, including all components of the feature; returns NULL on failure
        /// </returns>
        public static string GetFeatureCustomCodeList(string featureName, string featureVersion)
        {
            return Marshal.PtrToStringAnsi(_GetFeatureCustomCodeList(featureName, featureVersion));
        }

        /// <summary>
        /// <see cref="Hull.AddFeatureToQueue(string, string, int)"/>
        /// </summary>
        /// <param name="queuedFeatureHandle"></param>
        /// <returns>
        /// Non-zero if the handle has been successfully checked out, otherwise zero
        /// </returns>
        public static System.IntPtr CheckoutQueuedFeature(System.IntPtr queuedFeatureHandle)
        {
            return _CheckoutQueuedFeature(queuedFeatureHandle);
        }

        /// <summary>
        /// Return the session handle of the the queued feature request
        /// or zero if the request could not be added to the feature queue.
        /// 
        /// This method adds a feature to the feature queue. Use this method when queuing is activated 
        /// and no seats are available to checkout for the feature. The returned handle should then 
        /// be used for all calls that apply to the feature after the queued request server returns 
        /// the granted seats
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <param name="numLicenses">Quantity to queue up</param>
        /// <returns>
        /// The session handle of the the queued feature request or zero if it could 
        /// not be added to the feature queue.
        /// </returns>
        public static System.IntPtr AddFeatureToQueue(string featureName, string featureVersion, int numLicenses)
        {
            // Zero means the request was not queued. A non-zero handle is later passed to
            // CheckoutQueuedFeature.
            return _AddFeatureToQueue(featureName, featureVersion, numLicenses);
        }

        /// <summary>
        /// Allows the application to turn on queuing.
        /// </summary>
        /// <param name="supportQueuing">If false, stops queueing; if true, enables queuing.</param>
        /// <returns>Returns Hull.ErrorCode.Success on success, otherwise an ErrorCode will be returned</returns>
        public static ErrorCode ActivateQueuing(bool supportQueuing)
        {
            // The bool is marshalled as a 4-byte BOOL, as for the other bool parameters.
            return (ErrorCode)_ActivateQueuing(supportQueuing);
        }

        /// <summary>
        /// Gets the queuing status. 
        /// 
        /// /// Returns: :
        ///    Value of 0 if queuing is not activated, 
        ///    Value of > 0 if queus have been activated on server.
        /// </summary>
        /// <returns>The queuing status otherwise a failure.</returns>
        public static int GetQueuingStatus()
        {
            // 0 means queuing is not active and a positive value means it is active. Other values
            // are failures, so this is not an ErrorCode.
            return _GetQueuingStatus();
        }

        /// <summary>
        /// Retrieves the License Manager command.
        /// </summary>
        /// <param name="productFamilyName"></param>
        /// <param name="productFamilyDescription"></param>
        /// <param name="applicationVersion">Version number to initialize with</param>
        /// <param name="additionalParameters"></param>
        /// <returns>  
        /// The License Manager command otherwise 
        /// an empty string on failure.
        /// </returns>
        public static string GetLicenseManagerCommand(string productFamilyName, string productFamilyDescription, string applicationVersion, string additionalParameters)
        {
            return Marshal.PtrToStringAnsi(_GetLicenseManagerCommand(productFamilyName, productFamilyDescription, applicationVersion, additionalParameters));
        }

        /// <summary>
        /// Retrieves XML output of license checkout session info.
        /// </summary>
        /// <param name="handle">Session handle determined by a call to CheckOutFeature</param>
        /// <returns>XML string or an empty string on failure.</returns>
        public static string GetLicenseSessionInfoAsXml(System.IntPtr handle)
        {
            return Marshal.PtrToStringAnsi(_GetLicenseSessionInfoAsXml(handle));
        }

        /// <summary>
        /// Estimates the number of tokens required to checkout
        /// the intended feature.
        /// </summary>
        /// <param name="featureName">Full internal feature name</param>
        /// <param name="featureVersion">The oldest acceptable version of the feature</param>
        /// <param name="numLicenses">Number of requested licenses</param>
        /// <returns>String containing token cost</returns>
        public static string EstimateTokenCost(string featureName, string featureVersion, int numLicenses)
        {
            return Marshal.PtrToStringAnsi(_EstimateTokenCost(featureName, featureVersion, numLicenses));
        }

        /// <summary>
        /// Reports a compliance issue to the license core.
        /// </summary>
        /// <param name="errorDetails">Details of the compliance issue</param>
        /// <returns>Success if reported, otherwise an ErrorCode will be returned</returns>
        public static ErrorCode Hull_ReportComplianceIssue(string errorDetails)
        {
            return (ErrorCode)_ReportComplianceIssue(errorDetails);
        }

        /// <summary>
        /// Attempts to activate a serial number based entitlement.
        /// </summary>
        /// <param name="entitlementId">The entitlement ID of the serial number entitlement.</param>
        /// <param name="serialNumberString">The serial number.</param>
        /// <param name="activationComments"></param>
        /// <returns>The entitlement string which has been activated</returns>
        public static string ActivateSerialNumberEntitlement(string entitlementId, string serialNumberString, string activationComments)
        {
            return Marshal.PtrToStringAnsi(_ActivateSerialNumberEntitlement(entitlementId, serialNumberString, activationComments));
        }

        /// <summary>
        /// Provides the ability to revoke an activated serial number entitlement.
        /// </summary>
        /// <param name="entitlementId">Entitlement ID</param>
        /// <param name="serialNumberString">The serial number.</param>
        /// <returns>The Hull.Error.Success error type on successful revoke otherwise an ErrorCode will be returned. //.</returns>
        public static ErrorCode RevokeSerialNumberEntitlement(string entitlementId, string serialNumberString)
        {
            return (ErrorCode)_RevokeSerialNumberEntitlement(entitlementId, serialNumberString);
        }

        /// <summary>
        /// Retrieves all the features for a given entitlement ID.
        /// </summary>
        /// <param name="entitlementId">Entitlement ID</param>
        /// <returns>Features</returns>
        public static string GetEntitlementFeatures(string entitlementId)
        {
            return Marshal.PtrToStringAnsi(_GetEntitlementFeatures(entitlementId));
        }

        /// <summary>
        /// Returns the SupportEids as a comma separated string.
        /// </summary>
        /// <returns>Comma seperated support EIDs.</returns>
        public static string GetSupportEidsCsv()
        {
            return Marshal.PtrToStringAnsi(_GetSupportEidsCsv());
        }

        /// <summary>
        /// Sets the ConfigSetting.SharedAcrossDesktop configuration option.
        /// </summary>
        /// <param name="enableSharingAcrossDesktop">If 0 then sharing of standalone network licenses is disabled across the local users, otherwise setting it to another value will enable sharing</param>
        /// <returns></returns>
        public static ErrorCode SetStandaloneSharedAcrossDesktop(bool enableSharingAcrossDesktop)
        {
            // true enables sharing and false disables it. The managed bool becomes a native BOOL
            // of 1 or 0.
            return (ErrorCode)_SetStandaloneSharedAcrossDesktop(enableSharingAcrossDesktop);
        }

        /// <summary>
        /// Gets the ConfigSetting.SharedAcrossDesktop configuration option.
        /// </summary>
        /// <returns>Returns 0 if sharing of standalone network licenses is disabled across the local users, otherwise a failure.</returns>
        public static int GetStandaloneSharedAcrossDesktop()
        {
            // The result is a raw int, not an ErrorCode. Per the summary, 0 means sharing is
            // disabled.
            return _GetStandaloneSharedAcrossDesktop();
        }

        /// <summary>
        /// Allows for serial numbers that are fingerprint locked to be paired with one or more entitlement Ids.
        /// </summary>
        /// <param name="serialNumberString">Serial string. Pass an empty string to reset the internal tracking.</param>
        public static void SetLockingSerialNumbers(string serialNumberString)
        {
            // Per the summary, an empty string resets the native tracking.
            _SetLockingSerialNumbers(serialNumberString);
        }

        /// <summary>
        /// Retrieves the serial numbers that are paired.
        /// </summary>
        /// <returns>String value of paired entitlement ids or empty string if there are none.</returns>
        public static string GetLockingSerialNumbers()
        {
            return Marshal.PtrToStringAnsi(_GetLockingSerialNumbers());
        }

        /// <summary>
        /// Determines if a license entitlement has an update.
        /// </summary>
        /// <param name="productFamily"></param>
        /// <returns>True (updates available) or False (no updates available)</returns>
        public static bool CheckForReleaseRequest(string productFamily)
        {
            return _CheckForReleaseRequest(productFamily);
        }

        /// <summary>
        /// Returns the entitlement type.
        /// </summary>
        /// <param name="entitlementId">The Entitlement ID</param>
        /// <returns>The EntitlementType</returns>
        public static EntitlementType GetEntitlementType(string entitlementId)
        {
            // The native int is cast without validation. Values outside 0 to 5 give an
            // EntitlementType with no name.
            return (EntitlementType)_GetEntitlementType(entitlementId);
        }
    } // class Hull
} // ns HULL.Licensing
