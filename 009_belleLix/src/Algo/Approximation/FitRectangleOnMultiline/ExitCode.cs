namespace belleLix.Algo.Approximation.FitRectangleOnMultiline
{
	#region "Types publics"

	/**
	 * Exit codes
	 */
	public enum ExitCode : int
	{
		/**
		 * Treatment finished normally.
		 */
		Success,
		/**
		 * Treatment could not start because
		 * multiline list is empty.
		 */
		EmptyMultiline,
		/**
		 * A computation error occured during
		 * optimization (Internal error).
		 */
		ComputationError,
		/**
		 * An unexpected error occured during treatment.
		 * Check the logfile for possible causes.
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
