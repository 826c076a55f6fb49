/*
 * Result pairs an ExitCode with an Output; PointNotOnSection is two, and LicenseError four.
 */
namespace belleLix.AutomotiveFeature.Algo.DesignLine.GetDefaultClippingWidth
{
	public enum ExitCode
	{
		Success,
		Error,
		PointNotOnSection,
		Exception,
		LicenseError,
		EmptyRawSection
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
