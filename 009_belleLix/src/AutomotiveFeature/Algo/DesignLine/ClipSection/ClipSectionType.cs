/*
 * Result pairs an ExitCode with an Output; Success is zero, and LicenseError, listed last, is
 * seven.
 */
namespace belleLix.AutomotiveFeature.Algo.DesignLine.ClipSection
{
	public enum ExitCode
	{
		Success,
		EmptySection,
		InvalidRadius,
		InvalidPosition,
		Error,
		Exception,
		ClippingError,
		LicenseError
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
