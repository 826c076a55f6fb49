/*
 * Reports which operations the current license blocks, reading the licensing manager from the
 * container on every access.
 */
using GARSALIA.Data.Metrology;
using UI.Injection;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.Managers
{
    public class EntitlementManager : IEntitlement
    {
        public bool IsBlockingCloudOperations => IoC.Current.Container.GetInstance<ILicensingManager>().IsProbeOnlyLicense;
        public bool IsBlockingInstrumentConnection => IoC.Current.Container.GetInstance<ILicensingManager>().IsAnalysisOnlyLicense;
    }
}
