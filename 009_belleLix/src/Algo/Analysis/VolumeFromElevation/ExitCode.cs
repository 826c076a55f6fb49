namespace belleLix.Algo.Analysis.VolumeFromElevation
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
		 * input mesh is empty.
		 */
		EmptyMesh,
		/**
		 * Treatment could not start because
		 * elevations list is empty.
		 */
		EmptyElevations,
		/**
		 * Treatment could not start because
		 * computation direction is a null vector.
		 */
		InvalidDirection,
		/**
		 * An unexpected exception was thrown
		 * during computation. Check logfile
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
