/*
 * Five exit codes, from Success at zero through ExceptionOccurred at four.
 */
namespace belleLix.Algo.Segmentation.WallsAndFloorsSegmentation
{
	public enum ExitCode
	{
		Success,
		EmptyCloud,
		InvalidVector,
		InvalidAngle,
		ExceptionOccurred
	}
}
