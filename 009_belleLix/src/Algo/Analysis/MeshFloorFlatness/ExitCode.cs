namespace belleLix.Algo.Analysis.MeshFloorFlatness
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
		 * Input mesh does not have a space tree.
		 * Try with Force space tree creation param.
		 */
		NoSpaceTree,
		/**
		 * The length for the first pass rules is 0.
		 */
		InvalidRulerLength,
		/**
		 * The length of the rules is higher than the diagonal of the 
		 * bounding box of the mesh.
		 */
		InconsistentRulerLength,
		/**
		 * An unexpected exception was thrown during the algorithm execution.
		 * Check log file for further details.
		 */
		ExceptionOccurred
	}

	#endregion
}
