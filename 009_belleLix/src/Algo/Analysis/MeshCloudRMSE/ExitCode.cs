namespace belleLix.Algo.Analysis.MeshCloudRMSE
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
		 * the input cloud is empty.
		 */
		EmptyCloud,
		/**
		 * Treatment could not start because
		 * the input mesh is empty.
		 */
		EmptyMesh,
		/**
		 * An unexpected error occured during algorithm.
		 * Check the log file for possible causes.
		 */
		ExceptionOccurred
	}

	#endregion
}
