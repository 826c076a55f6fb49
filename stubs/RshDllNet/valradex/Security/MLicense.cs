// Stand-in for RshDllNet: the kernel's licence. Like every licence stand-in it always refuses.
namespace valradex.Security
{
    public class MLicense : IMLicenseStatic
    {
        public MEActiveLicenseReturn ActiveLicense(string iKeyID, string iEncodedSignature) => MEActiveLicenseReturn.Unregistered;

        public int ReleaseLicense() => 0;
    }
}
