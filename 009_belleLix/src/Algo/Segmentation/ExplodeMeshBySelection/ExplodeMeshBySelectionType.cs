/*
 * Result pairs an ExitCode with an Output; EmptyMesh, listed last, is three, and ReturnMeshes
 * defaults to Selected.
 */
namespace belleLix.Algo.Segmentation.ExplodeMeshBySelection
{
	public enum ExitCode
	{
		Success,
		NothingSelected,
		ExceptionOccurred,
		EmptyMesh
	}


	public enum ReturnMeshes
	{
		Selected,
		Unselected,
		Both
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
