/*
 * Result pairs an ExitCode with an Output; ChainingMode lists its four members in the same order
 * as in the cylindric, pipe and radial section namespaces, so a numeric cast maps each to the same
 * name.
 */
namespace belleLix.Algo.Section.MeshPlaneSection
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		InvalidNormal,
		InvalidNumberOfParallelPlanes,
		InvalidDistanceBetweenPlanes,
		InvalidAbsoluteAccuracy,
		NoSection,
		ExceptionOccurred
	}

	public enum ChainingMode
	{
		NoChaining,
		OpenedLine,
		Longest,
		SeparateMultiline
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
