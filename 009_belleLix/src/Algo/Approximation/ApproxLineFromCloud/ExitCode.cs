namespace belleLix.Algo.Approximation.ApproxLineFromCloud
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
		 * there is not enough points in 
		 * provided cloud.
		 */
		NotEnoughPoints,
		/**
		 * An unexpected exception occured
		 * during treatment. Check the logfile.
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
