using System;
using System.Linq;
using valradex;
using valradex.Point;
using valradex.Data.Feature;
using valradex.Data.Cloud;
using valradex.Data.Surface;
using valradex.Data.Line;

namespace belleLix.Algo.Extraction.ExtractCylinderFromMesh
{
  /// <summary>
  /// Parameters for fitting a cylinder to a mesh from seed points. The forced center, second center
  /// and radius only take effect through their matching Constraint fields.
  /// </summary>
  public class Input
  {
    // Those parameters are mandatory
    public IMMesh Mesh;                    ///< [in] Mesh from which to extract a cylinder.
    public MGPointT<double>[] SeedPoints;  ///< [in] Array of mesh points (double tab[3]) corresponding to the input seed points.
    public double Tolerance;               ///< [in] Approximation tolerance.

    // The next two parameters are optional with default value of NULL
    public MGPointT<double>? Center1; ///< [in][opt] Forced center of the cylinder. Not taken into account if P_MG_CONSTRAINT_UNDEF has been set for P_EFEA_CONSTRAINT1 in PiSetConstraintsParameter.
    /// <summary>
    /// Read as a second center only when Center1Constraint is set to an axis constraint; otherwise
    /// DirectionConstraint governs a direction.
    /// </summary>
    public MGPointT<double>? Center2;                   ///< [in][opt] Second forced center of the cylinder (if an Axis constraint has been set for P_EFEA_CONSTRAINT1). Not taken into account if P_MG_CONSTRAINT_UNDEF has been set for P_EFEA_CONSTRAINT1.

    /// <summary>
    /// A plain double with no null state, so 0 is a real value here; whether it applies depends
    /// only on RadiusConstraint.
    /// </summary>
    public double Radius;              ///< [in][opt] Forced radius of the cylinder. Not taken into account if P_MG_CONSTRAINT_UNDEF has been set for P_EFEA_CONSTRAINT3.
    public Constraint Center1Constraint;     ///< [in][opt] Center constraint. Default value is P_MG_CONSTRAINT_NO.
    public Constraint DirectionConstraint;     ///< [in][opt] Direction (or center2 when Center1Constraint is set to AXIS) constraint. Default value is P_MG_CONSTRAINT_NO.
    public Constraint RadiusConstraint;     ///< [in][opt] Radius constraint. Default value is P_MG_CONSTRAINT_NO.

    public bool ExtractCloud;			  ///< [in][opt] Extract a point cloud of the best approximated points.
    public bool ExtractMultiline;		  ///< [in][opt] Extract multiline of the best approximated points.
    public bool ExtractSelOfTri;		  ///< [in][opt] Extract selection of triangle of cylinder.
    public ProgressDelegate ProgressBar;  ///< [in][opt] Thermometer delegate. Default value is NULL.
  }

  /// <summary>
  /// The cloud and multiline outputs are filled only when the matching Extract flags were set on
  /// Input, and may be null otherwise.
  /// </summary>
  public class Output
  {
    public double DistWorstPoint;                            ///< Distance of the worst point.
    public double StandardDeviation;                         ///< the variance of the distances of the points outside the intended feature from that feature
    public IMFCylinder ExtractedCylinder; ///< Cylinder that approximates the best.
    public IMPointCloud ExtractedCloud;           ///< Point cloud of the best approximated points. Can be NULL.
    public IMMultiline CylinderMulti;           ///< Multiline of the approximated cylinder. Can be NULL.
  }
}
