/*
 * Result pairs an ExitCode with an Output; ChainingMode defaults to NoChaining, its zero member.
 */
namespace belleLix.Algo.Section.MeshPipeSection
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		EmptyCenterLines,
		WrongGradientBorders,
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
