using System;
using System.Linq;
using valradex;
using valradex.Data.Surface;
using valradex.Data.Cloud;

namespace belleLix.Algo.Segmentation.CloudSeparateWithMesh
{
	/// <summary>
	/// Splits a cloud by distance to a mesh. Points are accepted only when their distance lies
	/// between MinDistance and MaxDistance.
	/// </summary>
	public class Input
	{
		public IMMesh InputMesh;  ///< Input mesh.
		public IMPointCloud InputCloud;  ///< Input point cloud to be separated.
		public double MinDistance; ///< Minimum distance the point must be from the mesh to be accepted into the output point clouds.
		/// <summary>
		/// Keep MinDistance no greater than MaxDistance; otherwise the accepted range is empty.
		/// </summary>
		public double MaxDistance; ///< Maximum distance the point must be from the mesh to be accepted into the output point clouds.
		/// <summary>
		/// An output cloud is produced only when its Fill flag is true.
		/// </summary>
		public bool FillInsideCloud;  ///< True will fill inside cloud.
		public bool FillOutsideCloud; ///< True will fill outside cloud.
		public bool IgnoreEdgeProjection; ///< True will ignore projections on edgees between triangles.
		public ProgressDelegate ProgressBar; ///< Progress delegate.
	}

	public class Output
	{
		public IMPointCloud InsideCloud;  ///< Cloud whose points are within the mesh defined by specified distances.
		public IMPointCloud OutsideCloud; ///< Cloud whose points are outside the mesh or out of distance range.
	}
}
