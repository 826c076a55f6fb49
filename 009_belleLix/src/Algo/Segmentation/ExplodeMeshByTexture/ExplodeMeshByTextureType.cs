/*
 * Result pairs an ExitCode with an Output; EmptyMesh, listed last, is three.
 */
namespace belleLix.Algo.Segmentation.ExplodeMeshByTexture
{
	public enum ExitCode
	{
		Success,
		HasNoTexture,
		ExceptionOccurred,
		EmptyMesh
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
