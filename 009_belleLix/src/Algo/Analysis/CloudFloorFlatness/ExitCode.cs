namespace belleLix.Algo.Analysis.CloudFloorFlatness
{
	#region "Types publics"

	/**
	 * Exit codes.
	 */
	public enum ExitCode : int
	{
		/**
		 * Treatment finished normally.
		 */
		Success,
		/**
		 * Treatment could not start because
		 the input cloud is empty.
		 */
		EmptyCloud,
		/**
		 * Treatment could not start because
		 * the input cloud does not have a space tree.
		 */
		NoSpaceTree,
		/**
		 * Treatment could not start because
		 * the input ruler length is equal to 0.
		 */
		InvalidRulerLength,
		/**
		 * An unexpected exception was thrown during
		 * the algorithm execution. Check the log file for
		 * further details.
		 */
		ExceptionOccurred
	}

	#endregion
}
