/*
 * Result pairs an ExitCode with an Output; InvalidIndex is three and ExceptionOccurred four.
 */
namespace belleLix.Algo.Selection.SelectTrianglesByAngle
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		InvalidMaxAngle,
		InvalidIndex,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
