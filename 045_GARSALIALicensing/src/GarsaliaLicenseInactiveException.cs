/*
 * Lets callers catch an inactive license as its own subtype of GarsaliaLicenseException; it has no
 * fields and forwards the message and any inner exception to the base.
 */
using System;

namespace GARSALIA.Licensing
{
    public class GarsaliaLicenseInactiveException : GarsaliaLicenseException
    {
        public GarsaliaLicenseInactiveException(string message)
            : base(message)
        { }
        public GarsaliaLicenseInactiveException(string message, int errorCode)
            : base(message)
        { }
        public GarsaliaLicenseInactiveException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
