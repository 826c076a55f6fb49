/*
 * Result pairs an ExitCode with an Output; Success is zero and ExceptionOccurred four.
 */
namespace belleLix.Algo.Segmentation.SeparateCloudWithPointsHavingSimilarNormal
{
	public enum ExitCode
	{
		Success,
		EmptyCloud,
		InvalidVector,
		InvalidAngle,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
