/*
 * Three exit codes, with Success at zero and ExceptionOccurred at two.
 */
namespace belleLix.Algo.Reconstruction.DirectionMeshContour
{
	public enum ExitCode
	{
		Success,
		WrongParameter,
		ExceptionOccurred
	}
}
