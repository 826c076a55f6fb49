/*
 * Gives the activation-required case its own subtype of GarsaliaLicenseException so callers can
 * catch it separately; it adds no state and passes the message and any inner exception to the
 * base.
 */
using System;

namespace GARSALIA.Licensing
{
    public class GarsaliaLicenseActivationRequiredException : GarsaliaLicenseException
    {
        public GarsaliaLicenseActivationRequiredException(string message)
            : base(message)
        { }
        public GarsaliaLicenseActivationRequiredException(string message, int errorCode)
            : base(message)
        { }
        public GarsaliaLicenseActivationRequiredException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
