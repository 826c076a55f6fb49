/*
 * Result pairs an ExitCode with an Output; Success is zero.
 */
namespace belleLix.Algo.Segmentation.MeshExplode
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
