/*
 * Reports the license type and expiry date and initializes the license service. Activation,
 * deactivation and the license issue dialog run as tasks that return a bool.
 */
using System;
using System.Threading.Tasks;
using UI.Interfaces.Data;

namespace UI.Interfaces.Managers;

public interface ILicensingManager : IDisposable
{
    bool IsProbeOnlyLicense { get; }
    bool IsAnalysisOnlyLicense { get; }
    DateTime ExpirationDate { get; }

    bool InitializeLicenseService();
    Task<bool> ShowLicenseIssueDialog(Exception ex = null);

    void WarnOfUpcomingExpirations();

    Task<bool> ActivateLicense();
    Task<bool> DeactivateLicense(IFacade facade);
}
