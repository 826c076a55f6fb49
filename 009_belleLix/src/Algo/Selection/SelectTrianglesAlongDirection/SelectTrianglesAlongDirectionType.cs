/*
 * Result pairs an ExitCode with an Output; Success is zero and ExceptionOccurred four.
 */
namespace belleLix.Algo.Selection.SelectTrianglesAlongDirection
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		InvalidDirection,
		InvalidMaxAngle,
		ExceptionOccurred,
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
