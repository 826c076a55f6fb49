/*
 * Result pairs an ExitCode with an Output; codes run from Success at zero to ExceptionOccurred at
 * five.
 */
namespace belleLix.Algo.Selection.SelectTrianglesWithMultiline
{
	public enum ExitCode
	{
		Success,
		InvalidMultiline,
		InvalidDirection,
		NegativeRadius,
		NoSpaceTree,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
