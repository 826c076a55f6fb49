/*
 * Result pairs an ExitCode with an Output; PointNotOnSection at seven puts EmptySection and every
 * later code one above its measured-results counterpart.
 */
namespace belleLix.AutomotiveFeature.Algo.DesignLine.ComputeNominalSectionResults
{
	public enum ExitCode
	{
		Success,
		Error,
		Exception,
		LicenseError,
		NoResult,
		MaxIterationRaised,
		WrongParameter,
		PointNotOnSection,
		EmptySection,
		InvalidPosition,
		InvalidSmoothing,
		InvalidMaxDeviation,
		InvalidSamplingDistance
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
