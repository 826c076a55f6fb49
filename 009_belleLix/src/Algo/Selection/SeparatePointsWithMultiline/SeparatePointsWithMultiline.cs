using System.Linq;
using valradex;
using valradex.Math;
using valradex.Point;
using valradex.Data.Cloud;
using valradex.Data.Line;

namespace belleLix.Algo.Selection.SeparatePointsWithMultiline
{
	/// <summary>
	/// Separates cloud points using a multiline according to Method.
	/// </summary>
	public class Input
	{
		public IMPointCloud Cloud;  ///< Point cloud to separate.
		public IMMultiline Line; ///< Line to seperate with.
		public SeparateMethod Method;  ///< Method to separate points.
		public double Tolerance; ///< Max distance from mlt to consider points being close to it.
		/// <summary>
		/// Both nullable fields must be set when Method is SplitInsideOutside.
		/// </summary>
		public MGVectorT<double>? SelectionDir;  ///< Required parameter if method is set to SplitInsideOutside.
		public MGPointT<double>? CameraPoint;  ///< Required parameter if method is set to SplitInsideOutside.
		public ProgressDelegate Thermo;   ///< Thermometer delegate.
	}

	public class Output
	{
    public IMPointCloud InsidePoints;  ///< Points beeing inside the polyline regarding the provided method.
    public IMPointCloud OutsidePoints;  ///< Points being outside the polyline regarding the provided method.
	}
}
