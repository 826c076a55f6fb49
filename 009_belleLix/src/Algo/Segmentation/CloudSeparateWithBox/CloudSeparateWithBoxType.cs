/*
 * Result pairs an ExitCode with an Output; here EmptyCloud is zero, so a default Result reads as
 * EmptyCloud, not Success.
 */
namespace belleLix.Algo.Segmentation.CloudSeparateWithBox
{
	public enum ExitCode
	{
		EmptyCloud,
		MissingProfile,
		UnclosedProfile,
		InvalidProfileNormal,
		/// <summary>
		/// Success has value four, so a test against zero does not detect it.
		/// </summary>
		Success,
		ComputationError,
		ExceptionOccurred
	}


	public enum RequestResult
	{
		InsideOnly,
		OutsideOnly,
		BothInsideAndOutside
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
