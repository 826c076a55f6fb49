/*
 * Gives the maintenance case its own catchable subtype of GarsaliaLicenseException; it keeps no
 * state and hands the message and any inner exception to the base.
 */
using System;

namespace GARSALIA.Licensing
{
    public class GarsaliaLicenseMaintenanceException : GarsaliaLicenseException
    {
        public GarsaliaLicenseMaintenanceException(string message)
            : base(message)
        { }
        public GarsaliaLicenseMaintenanceException(string message, int errorCode)
            : base(message)
        { }
        public GarsaliaLicenseMaintenanceException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
