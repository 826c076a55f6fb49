/*
 * Lets callers catch remote-session licensing failures as a separate subtype of
 * GarsaliaLicenseException; it adds no fields and passes the message and any cause to the base.
 */
using System;

namespace GARSALIA.Licensing
{
    public class GarsaliaLicenseRemoteSessionException : GarsaliaLicenseException
    {
        public GarsaliaLicenseRemoteSessionException(string message)
            : base(message)
        { }
        public GarsaliaLicenseRemoteSessionException(string message, int errorCode)
            : base(message)
        { }
        public GarsaliaLicenseRemoteSessionException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
