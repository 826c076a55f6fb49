/*
 * Result pairs an ExitCode with an Output; GroundExtractionStrategy and MeshingStrategy default to
 * NoNoiseFilter and GridMeshing, their zero members.
 */
namespace belleLix.Algo.Surveying.ExtractGroundFromCloud
{
	/// <summary>
	/// Codes run from Success at zero to ExceptionOccurred at seven.
	/// </summary>
	public enum ExitCode
	{
		Success,
		EmptyCloud,
		InvalidStep,
		InvalidAngle,
		VectorNotNormalized,
		EmptyMesh,
		IncompatibleStrategy,
		ExceptionOccurred
	}


	public enum GroundExtractionStrategy
	{
		NoNoiseFilter,
		NoiseElimination,
		ExtendNoiseElimination
	}


	public enum MeshingStrategy
	{
		GridMeshing,
		OriginalCloudMeshing,
		RefineMesh
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
