/*
 * Result pairs an ExitCode with an Output; EHoleOption is zero, and so KeepHoles, when left at its
 * default.
 */
namespace belleLix.Algo.Reconstruction.Mesh3D
{
	public enum ExitCode
	{
		Success,
		ComputationError,
		NotEnoughPoints,
		ExceptionOccurred
	}


	public enum EHoleOption
	{
		KeepHoles,
		FillInsideHoles,
		CreateWaterTightMesh
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
