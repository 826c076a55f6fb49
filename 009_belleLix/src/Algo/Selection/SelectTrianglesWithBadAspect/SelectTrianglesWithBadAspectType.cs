/*
 * Result pairs an ExitCode with an Output; Success is zero and ExceptionOccurred four.
 */
namespace belleLix.Algo.Selection.SelectTrianglesWithBadAspect
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		InvalidAspectThreshold,
		IncompatibleDirection,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
