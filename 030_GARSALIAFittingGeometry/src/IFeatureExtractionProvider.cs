/*
 * Contract for pulling geometric features out of point clouds and meshes. Each call returns a
 * GeometryExtractionResult, or a list of them for the circle and slot searches around a seed
 * point.
 */
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry;

/// <summary>
/// Cloud methods take the cancellation token first, while the mesh sphere and cylinder methods take
/// it last with a default, and ExtractPlaneFromMesh takes none, so callers cannot rely on one
/// parameter order.
/// </summary>
public interface IFeatureExtractionProvider
{
    GeometryExtractionResult ExtractPlaneFromCloud(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double planeTolerance, int numPointsToRepresent, Plane guess);
    GeometryExtractionResult ExtractSphereFromCloud(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double sphereTolerance, Sphere guess);
    GeometryExtractionResult ExtractCylinderFromCloud(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double cylinderTolerance, Cylinder guess);
    List<GeometryExtractionResult> ExtractCirclesFromCloudPlane(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double Tolerance);
    List<GeometryExtractionResult> ExtractSlotsFromCloudPlane(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double Tolerance, bool Roundslot);
    /// <summary>
    /// Thin-geometry extraction starts from a nominal geometry rather than a seed point and takes
    /// per-point directions, optional boundary points, a radial offset and band width, and a noise
    /// filter flag.
    /// </summary>
    GeometryExtractionResult ExtractThinGeometryFromCloud(CancellationToken token,
        GeometryBase nominalGeometry,
        List<NVector3> pointCloud,
        List<NVector3f> pointDirections,
        List<NVector3> boundaryPoints,
        List<NVector3f> boundaryPointDirections,
        double radialOffset,
        double radialBandWidth,
        bool noiseFilter,
        bool useBoundaryPoints,
        string featureName);
    GeometryExtractionResult ExtractThinGeometryFromMesh(CancellationToken token,
        GeometryBase nominalGeometry,
        NMesh measuredMesh,
        double radialOffset,
        double radialBandWidth,
        bool noiseFilter,
        string featureName);



    GeometryExtractionResult ExtractSphereFromMesh(NMesh measuredMesh, IList<NVector3> seedPoints, double tolerance, CancellationToken cancel = default);
    GeometryExtractionResult ExtractCylinderFromMesh(NMesh measuredMesh, IList<NVector3> seedPoints, double tolerance, CancellationToken cancel = default);
    GeometryExtractionResult ExtractPlaneFromMesh(NMesh measuredMesh, NVector3 seedPoint, double tolerance);
}
