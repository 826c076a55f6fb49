/*
 * Lets handlers catch lease failures apart from other licensing errors; this subtype of
 * GarsaliaLicenseException adds no state and forwards the message and any cause.
 */
using System;

namespace GARSALIA.Licensing
{
    public class GarsaliaLicenseLeaseException : GarsaliaLicenseException
    {
        public GarsaliaLicenseLeaseException(string message)
            : base(message)
        { }
        public GarsaliaLicenseLeaseException(string message, int errorCode)
            : base(message)
        { }
        public GarsaliaLicenseLeaseException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
