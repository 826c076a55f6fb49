/*
 * Result pairs an ExitCode with an Output; RequestResult defaults to InsideOnly, and
 * BothInsideAndOutside is two.
 */
namespace belleLix.Algo.Segmentation.MeshSeparateWithBoundingBox
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		InvalidBoundingBox,
		ExceptionOccurred
	}


	public enum RequestResult
	{
		InsideOnly,
		OutsideOnly,
		BothInsideAndOutside
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
