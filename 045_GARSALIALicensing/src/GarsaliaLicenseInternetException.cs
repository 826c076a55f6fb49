/*
 * Gives internet-related licensing failures a separate catchable subtype of
 * GarsaliaLicenseException; it holds no state and passes the message and any cause to the base.
 */
using System;

namespace GARSALIA.Licensing
{
    public class GarsaliaLicenseInternetException : GarsaliaLicenseException
    {
        public GarsaliaLicenseInternetException(string message)
            : base(message)
        { }
        public GarsaliaLicenseInternetException(string message, int errorCode)
            : base(message)
        { }
        public GarsaliaLicenseInternetException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
