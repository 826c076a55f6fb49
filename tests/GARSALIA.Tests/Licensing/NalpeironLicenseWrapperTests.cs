using GARSALIA.Core;
using GARSALIA.Licensing;

namespace GARSALIA.Tests.Licensing
{
    /// <summary>
    /// Nalpeiron, created as AppLicenseManager creates it, over the SHAFER stand-in that always refuses.
    /// </summary>
    public class NalpeironLicenseWrapperTests
    {
        private static readonly DateTime BuildDate = new DateTime(2025, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly NalpeironLicenseWrapper _service = new NalpeironLicenseWrapper(new TranslateTestDouble());

        [Fact]
        public void IsNotLicensedAndGrantsNoEntitlement()
        {
            // AppLicenseManager.InitializeLicenseService turns this into "not licensed" (viewer mode).
            Assert.Throws<GarsaliaLicenseException>(() => _service.InitializeService(BuildDate, true));
            Assert.False(_service.InitializeAnalytics());
            Assert.False(_service.ProbeOnlyLicense);
            Assert.False(_service.AnalysisOnlyLicense);
            Assert.False(_service.DemoLicense);
        }
    }
}
