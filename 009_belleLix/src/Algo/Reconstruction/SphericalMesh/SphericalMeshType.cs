/*
 * Result pairs an ExitCode with an IMMesh; codes run from Success at zero to ExceptionOccurred at
 * five.
 */
namespace belleLix.Algo.Reconstruction.SphericalMesh
{
	using valradex.Data.Surface;

	public enum ExitCode
	{
		Success,
		ComputationError,
		EmptyCloud,
		InvalidMinimumAverageDist,
		InvalidMaxNumberOfTriangles,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public IMMesh Output;
	}
}
