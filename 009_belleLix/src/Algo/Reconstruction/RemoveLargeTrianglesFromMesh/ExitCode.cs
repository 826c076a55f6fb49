/*
 * Four exit codes, from Success at zero to ErrorOccurred at three.
 */
namespace belleLix.Algo.Reconstruction.RemoveLargeTrianglesFromMesh
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		InvalidLength,
		ErrorOccurred
	}
}
