using System.Collections.Generic;
using valradex;
using valradex.Data.Cloud;
using valradex.Point;

namespace belleLix.Algo.Segmentation.CloudExplode
{
	/// <summary>
	/// Splits a cloud into clusters. Clusters with fewer than MinNbPoint points are not kept as
	/// clusters.
	/// </summary>
	public class Input
	{
		public IMPointCloud InitialCloud; ///< Cloud to cluster.
		public double MaxDistance;  ///< Maximum distance between points to form a cluster.
		public uint MinNbPoint;  ///< Minimum number of points per clusters.
		public bool KeepRemainingPoints;  ///< True if remaining points are output in a cloud.
		public ProgressDelegate ProgressBar;  ///< Thermometer delegate.
		/// <summary>
		/// At most 1000 clusters by default.
		/// </summary>
		public uint MaxNbCluster = 1000;  ///< Maximum number of clusters generated.
	}

	/// <summary>
	/// RemainingPoints is filled only when KeepRemainingPoints is true. PointsAlone may be null.
	/// </summary>
	public class Output
	{
    public IList<IMPointCloud> SubPointClouds;  ///< A series of point clouds forming the exploded clouds.
		public MGPointT<double>[] PointsAlone; ///< A series of single points not part of any cloud. Can be NULL.
    public IMPointCloud RemainingPoints;  ///< Cloud containing points having fewer neighboring points to form a clusterCan be NULL.
	}
}
