namespace belleLix.Algo.Analysis.MeshSlope
{
	#region ExitCode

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
		 * the input mesh is empty.
		 */
		EmptyMesh,
		/**
		 * Treatment could not start because
		 * there exists a null computation direction
		 * in computation direction list.
		 */
		InvalidMesh,
		/**
		 * A non expected exception was thrown
		 * during computation. Check the logfile
		 * for more informations.
		 */
		ExceptionOccurred
	}

	#endregion
}
