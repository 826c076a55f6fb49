/*
 * Result pairs an ExitCode with an Output; LicenseError here is three, not the four of the shared
 * AutomotiveFeature codes.
 */
namespace belleLix.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionPosition
{
	public enum ExitCode
	{
		Success,
		Error,
		Exception,
		LicenseError,
		EmptyMeasuredSection,
		EmptyNominalSection,
		InvalidPosition
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
