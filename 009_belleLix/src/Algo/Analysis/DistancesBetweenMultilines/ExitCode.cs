namespace belleLix.Algo.Analysis.DistancesBetweenMultilines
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
		 * multiline list is empty.
		 */
		EmptyMultiline,
		/**
		 * An unexpected exception was thrown
		 * during computation. Check the logfile
		 * for further details.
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
