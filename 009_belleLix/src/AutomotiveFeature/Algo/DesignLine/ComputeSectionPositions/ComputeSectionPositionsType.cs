/*
 * Result pairs an ExitCode with an Output; codes run from Success at zero to EmptyGuideLine at
 * four.
 */
namespace belleLix.AutomotiveFeature.Algo.DesignLine.ComputeSectionPositions
{
	public enum ExitCode
	{
		Success,
		Error,
		Exception,
		LicenseError,
		EmptyGuideLine
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
