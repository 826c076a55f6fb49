// Stand-in for the SHAFER licensing library: it always refuses (no licence, no activation, no feature checkout).
namespace SHAFERLib
{
    /// <summary>
    /// The licence client. There is no licence server behind this stand-in, so every call answers with
    /// <see cref="ErrorCodes.ERR_NOLICENSE"/> (or <see cref="ErrorCodes.ERR_NOCONNECTION"/> for the
    /// connection test) and leaves its ref values unchanged. Enum values are the stand-in's own.
    /// </summary>
    public class Shafer
    {
        private const int Refused = (int)ErrorCodes.ERR_NOLICENSE;

        /// <summary>Folder of the licence files (License.txt, userinfo.dat, .lic, ...).</summary>
        public static string NalpeironDataLocation => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZenmeRen", "SA2", "Nalpeiron");

        public static string ToStringEnums(Enum value) => value.ToString();

        public static void GetErrorMessage(int errorCode, ref string message)
        {
            message = errorCode switch
            {
                (int)ErrorCodes.OK => "OK",
                (int)ErrorCodes.ERR_NOCONNECTION => "No connection to the licence server.",
                _ => $"No licence available ({(ErrorCodes)errorCode})."
            };
        }

        public static string GetLicenseType(uint licenseType) => ((LicenseType)licenseType).ToString();

        public static string GetActivationType(uint activationType) => activationType.ToString();

        public int init(int customerId, int productId, uint securityX, uint securityY, uint securityZ, int logLevel) => Refused;

        /// <summary>
        /// Here the version is always null and the call always returns the refusal code.
        /// </summary>
        public int GetCloudLibraryVersion(out string version)
        {
            version = null;
            return Refused;
        }

        public int TestInternetConnection2() => (int)ErrorCodes.ERR_NOCONNECTION;

        /// <summary>
        /// The status is set to PROD_UNDETERMINED on every call, whatever licence the machine
        /// holds.
        /// </summary>
        public int GetLicenseStatus(out LicenseStatus status)
        {
            status = LicenseStatus.PROD_UNDETERMINED;
            return Refused;
        }

        public int GetLicenseInfo(ref uint licenseType, ref uint activationType) => Refused;

        public int GetLicense(string licenseCode, string registrationData) => Refused;

        public int GetLicenseCode(ref string licenseCode) => Refused;

        public int ReturnLicense(string licenseCode) => Refused;

        public int GetActivationCert(string licenseCode, ref string certificate, string registrationData) => Refused;

        public int ImportActivationCert(string licenseCode, string certificate) => Refused;

        public int GetDeactivationCert(string licenseCode, ref string certificate) => Refused;

        public int GetMaintenanceExpiryDate(ref DateTime date) => Refused;

        public int GetSubscriptionExpiryDate(ref string date) => Refused;

        public int GetLeaseExpiryDate(ref string date) => Refused;

        public int GetTrialExpiryDate(ref string date) => Refused;

        public int GetAAFieldValue(string fieldName, ref string fieldValue) => Refused;

        public int NSLGetVMInfo(ref uint vmType, ref string vmDetail) => Refused;

        public int SetPrivacy(PrivacyValues privacy) => Refused;

        /// <summary>The privacy value, or a negative error code.</summary>
        public int GetPrivacy() => Refused;

        public int ApplicationStart(string serviceUrl, string culture, string version, string edition, string fileVersion, string state) => Refused;

        public int ApplicationEnd(string userId) => Refused;

        public int ApplicationEndNSL() => Refused;

        public int FeatureStart(string userId, string featureName, ref uint transactionId) => Refused;

        public int FeatureEnd(string userId, string featureName, ref uint transactionId) => Refused;

        public int Exception(string userId, string exceptionCode, string description) => Refused;

        public int CustomAnalytics(string key, string data) => Refused;

        /// <summary>Call results: OK, or a negative error.</summary>
        public enum ErrorCodes
        {
            OK = 0,
            ERR_NOLICENSE = -1,
            ERR_NOCONNECTION = -2,
            ERR_WRONG_FINGERPRINT = -3,
            ERR_LEASEINCORRUPTTIME = -4,
            ERR_FEATURECONFLICT = -5,
            ERR_SESSIONCONFLICT = -6
        }

        /// <summary>Licence states: positive is licensed, zero undetermined, negative a failure.</summary>
        public enum LicenseStatus
        {
            PROD_UNDETERMINED = 0,
            PROD_ACTIVE = 1,
            PROD_INTRIAL = 2,
            PROD_CONCURRENT = 3,
            PROD_NETWORK = 4,
            PROD_NETWORK_LTCO = 5,
            PROD_BTCOUNTER = -1,
            PROD_LTIMETAMPERINSTALL = -2,
            PROD_NETWORK_INVINST = -3,
            PROD_PRODEXPIRED = -4,
            PROD_PRODFEATNOTFOUND = -5,
            PROD_SUBSCRIPTION_EXPIRED = -6,
            PROD_LCINACTIVE = -7,
            PROD_ALLOWED_ACTIVATIONS_EXCEEDED = -8
        }

        public enum LicenseType : uint
        {
            DEVELOP = 1,
            TRIAL,
            MAINTENANCE,
            MAINTENANCE2,
            SUBSCRIPTION,
            SBASE,
            EVALUATION
        }

        public enum PrivacyValues
        {
            OFF = 0,
            ON = 1
        }
    }
}
