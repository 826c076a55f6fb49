/*
 * Result pairs an ExitCode with an Output; Success is zero and ExceptionOccurred four.
 */
namespace belleLix.Algo.Selection.CurvatureSelector
{
	public enum ExitCode
	{
		Success,
		InvalidMesh,
		BadWhiteListThreshold,
		BadBlackListThreshold,
		ExceptionOccurred,
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
