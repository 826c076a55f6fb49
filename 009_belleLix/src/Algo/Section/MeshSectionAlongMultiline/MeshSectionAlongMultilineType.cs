/*
 * Result pairs an ExitCode with an Output; Success is zero and ExceptionOccurred six.
 */
namespace belleLix.Algo.Section.MeshSectionAlongMultiline
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		NotEnoughPoints,
		InvalidDistances,
		InvalidLimit,
		NoSection,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
