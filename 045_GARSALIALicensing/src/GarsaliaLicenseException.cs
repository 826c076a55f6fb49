/*
 * Carries a licensing failure with either a numeric error code or a LicenseStatus from
 * SHAFERLib.Shafer, and records whether a status was supplied. Constructors given no status set
 * LicenseCode to PROD_UNDETERMINED, and those given no code set ErrorCode to the placeholder
 * -999999. IsValidErrorCode and IsValidLicenseCode let handlers test against these defaults before
 * trusting the values.
 */
using System;
using static SHAFERLib.Shafer;

namespace GARSALIA.Licensing
{
    public class GarsaliaLicenseException : Exception
    {
        public int ErrorCode { get; set; }
        public LicenseStatus LicenseCode { get; set; }
        public bool ValidLicenseCode { get; set; }

        public GarsaliaLicenseException(String message) : base(message)
        {
            ErrorCode = -999999;
            ValidLicenseCode = false;
            LicenseCode = LicenseStatus.PROD_UNDETERMINED;
        }

        public GarsaliaLicenseException(String message, int errorCode) : base(message)
        {
            ValidLicenseCode = false;
            ErrorCode = errorCode;
            LicenseCode = LicenseStatus.PROD_UNDETERMINED;
        }

        /// <summary>
        /// Only this constructor sets ValidLicenseCode to true, marking that LicenseCode came from
        /// the caller.
        /// </summary>
        public GarsaliaLicenseException(String message, LicenseStatus licenseStatus) : base(message)
        {
            ValidLicenseCode = true;
            LicenseCode = licenseStatus;
        }

        public GarsaliaLicenseException(String message, Exception innerException)
            : base(message, innerException)
        {
            ValidLicenseCode = false;
            ErrorCode = -999999;
            LicenseCode = LicenseStatus.PROD_UNDETERMINED;
        }

        public bool IsValidErrorCode()
        {
            return (ErrorCode == -999999) == false;
        }

        public bool IsValidLicenseCode()
        {
            return LicenseCode != 0;
        }
    }
}
