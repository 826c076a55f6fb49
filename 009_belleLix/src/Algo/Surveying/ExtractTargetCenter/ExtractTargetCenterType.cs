/*
 * Result pairs an ExitCode with an Output; InvalidPID, listed last, is four.
 */
namespace belleLix.Algo.Surveying.ExtractTargetCenter
{
	public enum ExitCode
	{
		Success,
		IntensityNotFound,
		CenterNotFound,
		ExceptionOccurred,
		InvalidPID
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
