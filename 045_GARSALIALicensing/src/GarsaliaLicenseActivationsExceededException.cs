/*
 * Gives the activations-exceeded case its own subtype of GarsaliaLicenseException, so handlers can
 * catch it apart from other licensing errors; it passes the message and any cause to the base.
 */
using System;

namespace GARSALIA.Licensing
{
    public class GarsaliaLicenseActivationsExceededException : GarsaliaLicenseException
    {
        public GarsaliaLicenseActivationsExceededException(string message)
            : base(message)
        { }
        public GarsaliaLicenseActivationsExceededException(string message, int errorCode)
            : base(message)
        { }
        public GarsaliaLicenseActivationsExceededException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
