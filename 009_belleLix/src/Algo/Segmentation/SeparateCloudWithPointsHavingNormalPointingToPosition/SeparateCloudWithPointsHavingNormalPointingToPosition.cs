using valradex;
using valradex.Math;
using valradex.Point;
using valradex.Data.Feature;
using valradex.Data.Cloud;
using belleLix.Unit;

namespace belleLix.Algo.Segmentation.SeparateCloudWithPointsHavingNormalPointingToPosition
{
	/// <summary>
	/// Splits a cloud by whether each point's normal points toward PositionToPointTo, within
	/// AllowedDeviationAngle.
	/// </summary>
	public class Input
	{
		public IMPointCloud CloudToSeparate;  ///< [in] Point cloud to segment.
		public MGPointT<double> PositionToPointTo;   ///< [in] Position to point to.
		/// <summary>
		/// The 0 degree default requires an exact match.
		/// </summary>
		public Radian AllowedDeviationAngle = Radian.FromDegree(0.0); ///< [in][opt] Max angle between the normal and the position of each point for a point to be considered belonging to the cloud.
		public ProgressDelegate ProgressBar;     ///< [in][opt] Thermometer delegate. Can be NULL.
		public MGVectorT<double> Normal;     ///< [in] Normal.
		public bool IsSignedNormal;          ///< [in] Ignore normal direction.
	}

	public class Output
	{
    public IMPointCloud CloudWithCompatiblePoints;  ///< Cloud with compatible points with specified normal and allowed deviation angle.
    public IMPointCloud CloudWithNotCompatiblePoints;  ///< Cloud with incompatible points with specified normal and allowed deviation angle.
	}
}
