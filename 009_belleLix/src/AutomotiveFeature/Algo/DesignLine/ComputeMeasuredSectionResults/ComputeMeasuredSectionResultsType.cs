/*
 * Result pairs an ExitCode with an Output; values match the nominal-results codes by name only up
 * to WrongParameter at six, and InvalidSamplingDistance is eleven.
 */
namespace belleLix.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionResults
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
