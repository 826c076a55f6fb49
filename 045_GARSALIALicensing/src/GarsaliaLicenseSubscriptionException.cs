/*
 * Gives subscription problems their own catchable subtype of GarsaliaLicenseException; it keeps no
 * state and forwards the message and any inner exception to the base constructors.
 */
using System;

namespace GARSALIA.Licensing
{
    public class GarsaliaLicenseSubscriptionException : GarsaliaLicenseException
    {
        public GarsaliaLicenseSubscriptionException(string message)
            : base(message)
        { }
        public GarsaliaLicenseSubscriptionException(string message, int errorCode)
            : base(message)
        { }
        public GarsaliaLicenseSubscriptionException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
