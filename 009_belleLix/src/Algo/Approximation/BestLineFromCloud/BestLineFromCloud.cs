using System.Linq;
using valradex;
using valradex.Point;
using valradex.Math;
using valradex.Data.Feature;
using valradex.Data.Cloud;
using valradex.Data.Line;

namespace belleLix.Algo.Approximation.BestLineFromCloud
{
	/// <summary>
	/// Line fit on a cloud. The optional outputs depend on OutputLine, OutputStatistics and the two
	/// Fill flags.
	/// </summary>
	public class Input
	{
		public IMPointCloud Cloud;   ///< Point cloud from which to extract a line.

		public bool OutputLine;                  ///< [in][opt] Output a full feature of type line. Default value is 0.
		public bool OutputStatistics;            ///< [in][opt] Output statistic about how the points are distributed between the long and short radius. Default value is 0.
		/// <summary>
		/// Unsigned, so at least 0 points are discarded; 0 discards none.
		/// </summary>
		public uint NumberOfPointsToEliminate;       ///< [in][opt] Number of point to eliminate. Default value is 0.

		/// <summary>
		/// Used only together with an approximate direction. Nullable, unlike DirectionOfLine,
		/// which has no unset state.
		/// </summary>
		public MGPointT<double>? PointOnLine;              ///< [in][opt] Approximated point on the line. This value is used if the parameter ApproximatedDirection is available. Default value is NULL.
		public MGVectorT<double> DirectionOfLine;      ///< [in][opt] Approximated direction of the line.

		public bool FillCloseCloud;              ///< [in][opt] Indicate if the close cloud must be filled. Default value is 0.
		public bool FillFarCloud;                ///< [in][opt] Indicate if the far cloud must be filled. Default value is 0.

		public ProgressDelegate ProgressBar;  ///< [in][opt] Thermometer delegate. Default value is NULL.
	}

	public class Output
	{
    public IMFLine Line; ///< Output line if requested by \e OutputLine.
		public IMMultiline BestLine; ///< Mulriline representing the best line approximating the cloud.
		public IMPointCloud CloseCloud; ///< Point cloud whose point are within a distance threshold of the line.
		public IMPointCloud FarCloud; ///< Point cloud whose point are exceeding a distance rom the line.
		/// <summary>
		/// Stays at -1 when statistics were not requested, which tells that case apart from a real
		/// distance of 0.
		/// </summary>
		public double WorstPointDistance = -1;  ///< Maximum distance from cloud to line if requested by OutputStatistics.
		public double StandardDeviation = -1; ///< Standard deviation of the distances from the cloud to the line if requested by OutputStatistics.
	}
}
