/*
 * Result pairs an ExitCode with an Output; Success is zero.
 */
namespace belleLix.Algo.Segmentation.CloudSeparateWithMesh
{
	public enum ExitCode
	{
		Success,
		ComputationError,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
