/*
 * Result pairs an ExitCode with an IMMesh; Success is zero, so a zero-initialised Result already
 * reports Success.
 */
namespace belleLix.Algo.Reconstruction.CreateMesh
{
	using valradex.Data.Surface;

	public enum ExitCode
	{
		Success,
		NotEnoughVertices,
		NoTriangleDefined,
		InconsistentTriangleDefinition,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public IMMesh Output;
	}
}
