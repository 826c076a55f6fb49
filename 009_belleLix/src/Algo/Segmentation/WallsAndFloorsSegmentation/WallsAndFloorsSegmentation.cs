using valradex;
using valradex.Math;
using valradex.Data.Feature;
using valradex.Data.Cloud;
using belleLix.Unit;

namespace belleLix.Algo.Segmentation.WallsAndFloorsSegmentation
{
  /// <summary>
  /// Splits a cloud into wall and floor points by comparing point normals with Normal.
  /// </summary>
  public class Input
  {
    public MGVectorT<double> Normal;     ///< Direction normal to wall and floor defined by user. typically the Z axis in feet coordinates system.
    /// <summary>
    /// Both angles default to 0 degrees, which accepts only normals that match exactly; set them
    /// explicitly.
    /// </summary>
    public Radian WallDeviationAngle = Radian.FromDegree(0.0); ///< Max angle between normal and point normal for point to be considered belonging to a wall.
    public Radian FloorDeviationAngle = Radian.FromDegree(0.0); ///< Max angle between normal and point normal for point to be considered near of a floor.
    public ProgressDelegate ProgressBar;     ///< Thermometer delegate. Can be NULL.
  }

  /// <summary>
  /// The cloud is segmented in place; nothing new is returned.
  /// </summary>
  public class InOut
  {
    public IMPointCloud CloudToSegment;  ///< [in][out] Cloud to segment.
  }
}
