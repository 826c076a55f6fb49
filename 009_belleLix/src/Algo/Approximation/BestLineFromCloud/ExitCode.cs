namespace belleLix.Algo.Approximation.BestLineFromCloud
{
	#region ExitCode

	/**
	 * Exit codes.
	 */
	public enum ExitCode :int
	{
		/**
		 * Treatment finished normally.
		 */
		Success,
		/**
		 * and unexpected exception occured
		 * during processing. Check the logfile
		 * for further details.
		 */
		ExceptionOccurred,
		/**
		 * Treatment could not start because
		 * the input point cloud has less than 2 points.
		 */
		NotEnoughPoints
	}

	#endregion

	#region  Properties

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
