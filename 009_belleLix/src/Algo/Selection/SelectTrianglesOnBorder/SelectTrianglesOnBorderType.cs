/*
 * Result pairs an ExitCode with an Output; codes run from Success at zero to ExceptionOccurred at
 * five.
 */
namespace belleLix.Algo.Selection.SelectTrianglesOnBorder
{
	public enum ExitCode
	{
		Success,
		EmptyContour,
		EmptyMesh,
		NegativeDistance,
		InvalidContour,
		ExceptionOccurred,
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
