/*
 * Result pairs an ExitCode with an Output; TriangleOrientation defaults to Front, and
 * SelectionType has five members.
 */
namespace belleLix.Algo.Selection.SelectTrianglesWithPolygon
{
	public enum ExitCode
	{
		Success,
		InvalidPolygon,
		InvalidDirection,
		NoSpaceTree,
		ExceptionOccurred
	}


	/// <summary>
	/// Values zero to two share names and numbers with the three-member SelectionType of the
	/// cylinder and sphere namespaces; Outside is three and StrictlyOutside four.
	/// </summary>
	public enum SelectionType
	{
		StrictlyInside,
		Inside,
		Crossing,
		Outside,
		StrictlyOutside
	}


	public enum TriangleOrientation
	{
		Front,
		Back,
		FrontAndBack
	}

	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
