namespace belleLix.Algo.Analysis.MeshMeshRMSE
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
		 * one of the input meshes is empty.
		 */
		EmptyMesh,
		/**
		 * An unexpected error occured during 
		 * algorithm. Check the log file for 
		 * further details.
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
