/*
 * Result pairs an ExitCode with an Output; codes run from Success at zero to ExceptionOccurred at
 * four.
 */
namespace belleLix.Algo.Reconstruction.MeshFromContours
{
	public enum ExitCode
	{
		Success,
		EmptyContour,
		IncompatibleConfiguration,
		ComputationError,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
