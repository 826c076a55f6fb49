/*
 * Error codes grouped by number range: 5000 for startup failures, 5100 upward for bootstrapping
 * failures.
 */
namespace UI.Localization;

public enum InspireErrorCodes
{
    /// <summary>
    /// Zero, so any code never explicitly assigned defaults here.
    /// </summary>
    Unidentified = 0,

    // 5000=Startup
    AppXamlCsOnStartupException = 5000,

    // 5100=bootstrap
    BootstrapperException = 5100,
    BootstrapperReflectionTypeLoadException = 5125,
    BootstrapperInitializeModulesException = 5150,
}
