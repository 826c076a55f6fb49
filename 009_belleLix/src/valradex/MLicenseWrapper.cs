/*
 * Lists the possible outcomes of license activation, and declares activation with a key and an
 * encoded signature, plus release.
 */
namespace valradex
{
    public enum MEActiveLicenseReturn
    {
        /// <summary>
        /// OK is the first member, so it is the enum's default value of zero.
        /// </summary>
        OK,
        BadAuthorizationCode,
        InvalidProtectionID,
        RegistryAccessFailed,
        OutOfDate,
        DateTrickery,
        Unregistered,
        BadVersion,
        RegistryCorrupted,
        InvalidMachine,
        DongleProblem,
        DongleNetworkNotAllow,
        SMADemo,
        SMAViewer,
        SMAOutOfDate,
        ProgrammerSDKNotAllow,
        NoHardwareFound,
        IncorrectHeader,
        IncorrectSignature,
        ClmServerError,
        ClmServerInterfaceMissing,
        UnknownError
    }

    public interface IMLicenseStatic
    {
        MEActiveLicenseReturn ActiveLicense(string iKeyID, string iEncodedSignature);

        /// <summary>
        /// Unlike activation, release reports its status as a plain int rather than as the enum.
        /// </summary>
        int ReleaseLicense();
    }
}
