namespace belleLix.Algo.Approximation.ApproxPlaneFromCloud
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
		 * Accurate approximation could not be computed.
		 * You may try again by adding new constraints or 
		 * relaxing current ones.
		 */
		ComputationError,
		/**
		 * An unexpected error was thrown during approximation.
		 * Check the logfile for possible causes.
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
