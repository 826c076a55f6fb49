namespace belleLix.Algo.Analysis.MultilineArea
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
		 * multiline is empty.
		 */
		EmptyMultiline,
		/**
		 * Treatment could not start because
		 * multiline is not closed.
		 */
		MultilineNotClosed,
		/**
		 * Treatment could not start because
		 * computation direction is a null vector.
		 */
		InvalidDirection,
		/**
		 * An unexcepted exception was thrown
		 * during computation. Check the logfile
		 * for more informations.
		 */
		ExceptionOccurred
	};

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
