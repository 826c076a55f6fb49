using System;
using System.Collections.Generic;
using valradex;
using valradex.Data.Surface;

namespace belleLix.Algo.Fusion.MergeMeshes
{
	/// <summary>
	/// Merges the listed meshes. AccuracyPoint defaults to 1e-5, while AccuracyBorders defaults to
	/// 0.
	/// </summary>
	public class Input
	{
		public IList<IMMesh> MeshToMerge;  ///< Array of mesh to merge.
		public FusionOption Options;  ///< Fusion options.
		public double AccuracyPoint = 1e-5;    ///< Value below which two vertices within the corresponding Collapse and Chamfer areas are merged into one.
		public double AccuracyBorders;    ///< Value below which two border edges are merged.
		public ProgressDelegate Thermo;    ///< Thermometer delegate.
	}

	public class Output
	{
		public IList<IMMesh> MergedMeshes;  ///< Array of merged mesh.
		/// <summary>
		/// The number of errors that occurred, so a nonzero count means the merge was partial.
		/// </summary>
		public int ErrorCount;    ///< Number of error that occured.
	}
}
