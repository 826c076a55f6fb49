/*
 * Result pairs an ExitCode with an Output; Success is zero and ExceptionOccurred four.
 */
namespace belleLix.Algo.Selection.AlphaShape
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		InvalidAlpha,
		IncompatibleDirection,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
