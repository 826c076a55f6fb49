using valradex;
using valradex.Math;
using valradex.Data.Feature;
using valradex.Data.Cloud;
using belleLix.Unit;

namespace belleLix.Algo.Segmentation.SeparateCloudWithPointsHavingSimilarNormal
{
	/// <summary>
	/// Splits a cloud into points whose normal lies within AllowedDeviationAngle of Normal and the
	/// remaining points.
	/// </summary>
	public class Input
	{
		public IMPointCloud CloudToSeparate;  ///< [in] Cloud to segment.
		/// <summary>
		/// The 0 degree default accepts only exactly matching normals.
		/// </summary>
		public Radian AllowedDeviationAngle = Radian.FromDegree(0.0); ///< [in][opt] Max angle between normal and point normal for point to be considered belonging to the cloud.
		public MGVectorT<double> Normal;     ///< [in]
		/// <summary>
		/// Despite the name, the existing note says this flag concerns ignoring normal direction;
		/// check the native behavior before relying on either meaning.
		/// </summary>
		public bool IsSignedNormal;          ///< [in] Ignore direction.
		public ProgressDelegate ProgressBar;     ///< [in][opt] Thermometer delegate. Can be NULL.
	}

	public class Output
	{
    public IMPointCloud CloudWithCompatiblePoints;  ///< Cloud with compatible points with the specified normal and allowed deviation angle.
    public IMPointCloud CloudWithNotCompatiblePoints;  ///< Cloud with incompatible points with the specified normal and allowed deviation angle.
	}
}
