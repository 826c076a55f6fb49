/*
 * Result pairs an ExitCode with an Output; RequestResult defaults to InsideOnly, its zero member.
 */
namespace belleLix.Algo.Segmentation.CloudSeparateWithBoundingBox
{
	public enum ExitCode
	{
		Success,
		EmptyCloud,
		InvalidBoundingBox,
		ExceptionOccurred
	}


	public enum RequestResult
	{
		InsideOnly,
		OutsideOnly,
		BothInsideAndOutside
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
