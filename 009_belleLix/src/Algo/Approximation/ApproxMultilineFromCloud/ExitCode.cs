namespace belleLix.Algo.Approximation.ApproxMultilineFromCloud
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
		 * the input point cloud is empty.
		 */
		EmptyCloud,
		/**
		 * Treatment could not start because
		 * one of the input sampling steps is invalud.
		 */
		InvalidSamplingStep,
		/**
		 * An unexpected exception was thrown during
		 * the multiline approximation.
		 * Check the log file for more informations.
		 */
		ExceptionOccurred
	}

	/**
	 * Stores result properties.
	 */
	public struct Result
	{
		/**
		 * Operation exit code.
		 */
		public ExitCode ExitCode;
		/**
		 * Result output.
		 */
		public Output Output;
	};

	#endregion
}
