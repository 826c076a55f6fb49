/*
 * Numbers the outcomes, 0 to 6, that the grid table's IsMisaligned overloads return.
 */
namespace valradex.Scanner.IsMisaligned
{
	#region "Types publics"

	/**
	 * Exit codes of misalignment detection.
	 */
	public enum MExitCode : int
	{
		Aligned = 0,
		Misaligned = 1,
		NotEnoughPoints = 2,
		NotEnoughProjectionsFound = 3,
		InvalidData = 4,
		NoValidGrid = 5,
		TooFarProjectionFound = 6
	}

	#endregion
}
