/*
 * Result pairs an ExitCode with an Output; NotEnoughPointAndTooManySubset is three, numerically
 * equal to NotEnoughPoints OR TooManySubset.
 */
namespace belleLix.Algo.Segmentation.CloudExplode
{
	public enum ExitCode
	{
		Success,
		NotEnoughPoints,
		TooManySubset,
		NotEnoughPointAndTooManySubset,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
