/*
 * Result pairs an ExitCode with an Output; the codes run from Success at zero to ExceptionOccurred
 * at five.
 */
namespace belleLix.Algo.Segmentation.SeparateCloudWithPointsHavingNormalPointingToPosition
{
	public enum ExitCode {
		Success,
		EmptyCloud,
		InvalidVector,
		InvalidAngle,
		InvalidPosition,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
