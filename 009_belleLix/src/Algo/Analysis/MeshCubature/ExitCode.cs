using System.Linq;

namespace belleLix.Algo.Analysis.MeshCubature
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
		 * mesh is empty.
		 */
		EmptyMesh,
		/**
		 * Could not fusion with horizontal plane
		 * to make mesh closed.
		 */
		FusionDoesNotYeildClosedMesh,
		/**
		 * Mesh is already closed. 
		 * Return result with no extra fusion.
		 */
		ClosedMesh,
		/**
		 * An unexpected exception occured.
		 * Check the logfile for possible causes.
		 */
		ExceptionOccurred,
		/**
		 * Mesh contains triangles that cross
		 * the provided contour.
		 */
		WarningPartsOutsideContour,
		/**
		 * Mesh contains horizontal triangles that will
		 * not be viewed from desired direction.
		 */
		WarningPartsInvisibleFormDirection
	}

	/**
	 * Stores result properties.
	 */
	public struct Result
	{
		/**
		 * Exit code.
		 */
		public ExitCode ExitCode;
		/**
		 * Result output.
		 */
		public Output Output;
	};

	#endregion
}
