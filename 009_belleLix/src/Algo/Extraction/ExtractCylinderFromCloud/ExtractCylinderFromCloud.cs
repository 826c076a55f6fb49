using System;
using System.Linq;
using valradex;
using valradex.Data.Feature;
using valradex.Data.Cloud;
using valradex.Point;
using valradex.Math;
using valradex.Data.Line;

namespace belleLix.Algo.Extraction.ExtractCylinderFromCloud
{
  /// <summary>
  /// Parameters for fitting a cylinder to a point cloud. Each forced value can either hold through
  /// the fit or only seed it, as set by its ForInitializationOnly flag.
  /// </summary>
  public class Input
  {
    // Those parameters are mandatory
    public IMPointCloud Cloud;               ///< [in] Point cloud from which to extract a cylinder.
    public MGPointT<double>[] SeedPoints;     ///< [in] Array of mesh points (double tab[3]) corresponding to the input seed points.
    public double ExtractionTolerance;       ///< [in] Approximation tolerance.

    // Those parameters are optional
    public bool FillCloseCloud = true;       ///< [in][opt] Fill the close cloud if not null.
    public bool FillFarCloud;                ///< [in][opt] Fill the far cloud if not null.

    /// <summary>
    /// Nullable, so leaving this unset is distinct from forcing a radius of 0.
    /// </summary>
    public double? ForcedRadius;                ///< [in][opt] Radius imposed. Not taken into account if P_MG_CONSTRAINT_UNDEF has been set for P_EFEA_CONSTRAINT3.
    /// <summary>
    /// Has no effect unless ForcedRadius has a value; when true, the radius only starts the fit and
    /// may then change.
    /// </summary>
    public bool ForcedRadiusForInitializationOnly;                 ///< [in][opt] Radius forced only for initialization parameter. Default value is 0.
    public MGPointT<double>? ForcedCenter;                ///< [in][opt] Center imposed. Not taken into account if P_MG_CONSTRAINT_UNDEF has been set for P_EFEA_CONSTRAINT1.
    public bool ForcedCenterForInitializationOnly;                 ///< [in][opt] Center forced only for initialization parameter. Default value is 0.
    public MGVectorT<double>? ForcedDirection;      ///< [in][opt] Direction imposed. Not taken into account if P_MG_CONSTRAINT_UNDEF has been set for P_EFEA_CONSTRAINT2.
    public bool ForcedDirectionForInitializationOnly;              ///< [in][opt] Direction forced only for initialization parameter. Default value is 0.
    public ProgressDelegate ProgressBar;      ///< [in][opt] Thermometer delegate. Default value is NULL.
    public bool GenerateProfile;              ///< [in][opt] Generate a profile. Default value is false.
  };

  /// <summary>
  /// WorstPointDistance and StandardDeviation are plain doubles with no "not computed" marker,
  /// unlike the -1 defaults used in BestLineFromCloud.
  /// </summary>
  public class Output
  {
    public double WorstPointDistance;             ///< Maximum distance from the cloud to the cylinder.
    public double StandardDeviation;              ///Standard deviation of the cloud distance to the cylinder.
    public IMPointCloud CloseCloud;               ///< Point cloud whose points are inside a distance tolerance to the cylinder. Can be NULL.
    public IMPointCloud FarCloud;                 ///< Point cloud whose point are outside the distance tolerance to the cylinder. Can be NULL.
    public IMFCylinder Cylinder;      ///< Cylinder that approximates the cloud. Can be NULL.
    /// <summary>
    /// Filled only when Input.GenerateProfile is true.
    /// </summary>
    public IMMultiline Profile;                 ///< Extract parameter (if GenerateProfile is true) to represent the shape of the cylinder in 3D. Can be NULL.
  };
}
