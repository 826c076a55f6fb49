namespace belleLix.Algo.Analysis.MeshCloudDensity
{
	#region ExitCode
	/**
	 * Exit code.
	 */
	public enum ExitCode : int
	{
		/**
		 * Treatment finished normally.
		 */
		Success,
		/**
		 * Treatment could not start because
		 * the input cloud is empty.
		 */
		EmptyCloud,
		/**
		 * Treatment could not start because
		 * the input mesh is empty.
		 */
		EmptyMesh,
		/**
		 * An unexpected exception occured during
		 * the analysis. Check the log file for
		 * possible explanations.
		 */
		ExceptionOccurred
	}

	#endregion
}
