/*
 * Result pairs an ExitCode with an Output; ExceptionOccurred sits at value one, ahead of the
 * input-check codes.
 */
namespace belleLix.Algo.Reconstruction.Experimental.ParallelMeshingAllPoints
{
	public enum ExitCode
	{
		Success,
		ExceptionOccurred,
		EmptyCloud,
		InvalidMaxEdgeLength,
		InvalidMaximalNumberOfPointsPerBoxes,
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
