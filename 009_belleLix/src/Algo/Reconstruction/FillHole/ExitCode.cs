/*
 * Six exit codes, numbered zero for Success through five for ExceptionOccurred.
 */
namespace belleLix.Algo.Reconstruction.FillHole
{
	public enum ExitCode
	{
		Success,
		ErrorInvalidMaxTriLength,
		InvalidContour,
		ErrorIntersectingTriangles,
		ImpossibleToFillHole,
		ExceptionOccurred
	}
}
