namespace belleLix.Algo.Analysis.CloudSlope
{
	#region ExitCodes

	/// <summary>
	/// The values are implicit and start at 0 for Success, so inserting or reordering members
	/// changes the int values seen by callers. The CloudSlope pre-start checks that are documented
	/// here cover an empty cloud, an undefined neighbour distance, an unstructured cloud, an
	/// invalid extra-data PID and a failed conversion.
	/// </summary>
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
		 * Treatment could not start because
		 * the input distance for neighbour research
		 * is not defined.
		 */
		InvalidNeighborDistance,
		/**
		 * Treatment could not start because
		 * the input cloud is not structured.
		 */
		InvalidCloudStructure,
		/**
		 * Treatment could not start because
		 * the input extra data pid is invalid.
		 */
		InvalidExtraDataPID,
		/**
		 * Treatment could not start because
		 * the input extra data could not be converted
		 * to a valid PID value.
		 */
		ImpossibleExtraDataConversion,
		/**
		 * An unexpected exception occured
		 * during processing. Check the log file
		 * for further details.
		 */
		ExceptionOccurred
	}

	#endregion
}
