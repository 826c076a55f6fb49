/*
 * Result pairs an ExitCode with an Output; this ChainingMode is its own type, so a same-named
 * value from another section namespace needs a cast.
 */
namespace belleLix.Algo.Section.MeshCylindricSection
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		InvalidNumberOfSections,
		InvalidDistanceBetweenCylinders,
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
