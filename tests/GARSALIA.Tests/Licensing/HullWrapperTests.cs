using GARSALIA.Licensing;
using HULL.Licensing;

namespace GARSALIA.Tests.Licensing
{
    /// <summary>
    /// HULL, created as AppLicenseManager creates it. HullLibrary.dll is absent here, so the service
    /// cannot bind and grants nothing.
    /// </summary>
    public class HullWrapperTests
    {
        private static readonly DateTime BuildDate = new DateTime(2025, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly HullWrapper _service = new HullWrapper();
        private readonly HullWrapper.HullUserLicenseData _data = new HullWrapper.HullUserLicenseData(BuildDate);

        [Fact]
        public void IsNotLicensedAndGrantsNoEntitlement()
        {
            // AppLicenseManager catches this ("Unable to bind the HULL service") and falls back to Nalpeiron.
            Assert.Throws<DllNotFoundException>(() => _service.InitializeService(BuildDate, true));
            Assert.False(_service.IsValidLicense(_data));
            Assert.False(_service.ProbeOnlyLicense);
            Assert.False(_service.AnalysisOnlyLicense);
        }

        [Fact]
        public void RejectsForeignLicenseData()
        {
            Assert.Throws<InvalidCastException>(() => _service.IsValidLicense(new NalpeironUserLicenseData(BuildDate)));
        }
    }
}
