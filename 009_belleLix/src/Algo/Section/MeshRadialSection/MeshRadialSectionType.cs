/*
 * Result pairs an ExitCode with an Output; codes run from Success at zero to ExceptionOccurred at
 * six, and ChainingMode defaults to NoChaining.
 */
namespace belleLix.Algo.Section.MeshRadialSection
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		InvalidNumberOfSections,
		InvalidMaxAngle,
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
