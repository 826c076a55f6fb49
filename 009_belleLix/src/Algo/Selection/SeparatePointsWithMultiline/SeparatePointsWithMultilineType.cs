/*
 * Result pairs an ExitCode with an Output; codes run from Success at zero to ExceptionOccurred at
 * six, and SeparateMethod defaults to SeparateAroundMultiline.
 */
namespace belleLix.Algo.Selection.SeparatePointsWithMultiline
{
	public enum ExitCode
	{
		Success,
		EmptyCloud,
		EmptyMultiline,
		MultilineNotClosed,
		InvalidTolerance,
		InvalidDirection,
		ExceptionOccurred
	}


	public enum SeparateMethod
	{
		SeparateAroundMultiline,
		SeparateWithPolygonalContour
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
