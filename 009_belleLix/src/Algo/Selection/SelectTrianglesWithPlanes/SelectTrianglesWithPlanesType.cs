/*
 * Result pairs an ExitCode with an Output; SelectionType defaults to StrictlyPlanesSides, and
 * Crossing is two.
 */
namespace belleLix.Algo.Selection.SelectTrianglesWithPlanes
{
	public enum ExitCode
	{
		Success,
		NoSpaceTree,
		ExceptionOccurred
	}


	public enum SelectionType
	{
		StrictlyPlanesSides,
		PlanesSides,
		Crossing
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
