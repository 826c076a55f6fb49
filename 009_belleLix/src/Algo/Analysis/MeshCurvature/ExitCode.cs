namespace belleLix.Algo.Analysis.MeshCurvature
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
		 * At least one of the two Ring Size and/or Point Selection Radius
		 * input parameters is invalid.
		 * User should make sure manually enter them in the properties pane.
		 */
		NoRingSizeOrSelectionRadius,
		/**
		 * The provided Ring Size input parameters is invalid.
		 * User should exactly manually define this input parameter in the properties pane.
		 */
		InvalidRingSize,
		/**
		 * The provided Point Selection Radius input parameters is invalid.
		 * User should exactly manually define this input parameter in the properties pane.
		 */
		InvalidSelectionRadius,
		/**
		 * Treatment could not start because
		 * the provided input mesh is empty.
		 */
		InvalidMesh,
		/**
		 * An unexpected exception occured during treatment.
		 * Check the log file for further informations.
		 */
		ExceptionOccurred
	}

	#endregion

	#region Properties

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
