/*
 * Result pairs an ExitCode with an Output; SelectionType defaults to StrictlyInside, its zero
 * member.
 */
namespace belleLix.Algo.Selection.SelectTrianglesWithSphere
{
	public enum ExitCode
	{
		Success,
		NoSpaceTree,
		ExceptionOccurred
	}


	public enum SelectionType
	{
		StrictlyInside,
		Inside,
		Crossing
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
