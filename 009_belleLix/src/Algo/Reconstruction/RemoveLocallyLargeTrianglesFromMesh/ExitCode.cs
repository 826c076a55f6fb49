/*
 * Success is zero; InvalidThreshold, though listed last, has value three.
 */
namespace belleLix.Algo.Reconstruction.RemoveLocallyLargeTrianglesFromMesh
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		ExceptionOccurred,
		InvalidThreshold
	}
}
