/*
 * Result pairs an ExitCode with an Output; SelectOperator defaults to GreaterOrEqual, its zero
 * member.
 */
namespace belleLix.Algo.Selection.SelectTrianglesByEdgeLength
{
	public enum ExitCode
	{
		Success,
		NegativeEdgeLength,
		ExceptionOccurred
	}

	public enum SelectOperator
	{
		GreaterOrEqual,
		LowerOrEqual
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
