/*
 * Implements the feature extraction provider with canned answers that ignore every argument,
 * including the cancellation token. Single-shape calls report success with a default-constructed
 * geometry of the matching kind. The circle and slot searches over a plane return empty lists
 * instead. The class keeps no state, so one instance can be shared by every caller.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using System.Collections.Generic;
using System.Threading;

namespace GARSALIA.Fitting.Geometry
{
    public class FeatureExtractionProviderTestDouble : IFeatureExtractionProvider
    {
        /// <summary>
        /// The result here is a BoundedPlane, unlike ExtractPlaneFromMesh, which returns a plain
        /// Plane; the guess, seed and tolerance have no effect.
        /// </summary>
        public GeometryExtractionResult ExtractPlaneFromCloud(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double planeTolerance, int numPointsToRepresent, Plane guess)
        {
            return new GeometryExtractionResult { GeometryResult = new BoundedPlane(), Successful = true };
        }

        public GeometryExtractionResult ExtractSphereFromCloud(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double sphereTolerance, Sphere guess)
        {
            return new GeometryExtractionResult { GeometryResult = new Sphere(), Successful = true };
        }

        public GeometryExtractionResult ExtractCylinderFromCloud(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double cylinderTolerance, Cylinder guess)
        {
            return new GeometryExtractionResult { GeometryResult = new Cylinder(), Successful = true };
        }

        /// <summary>
        /// An empty list stands for no circles found; no unsuccessful entry is added, so callers
        /// see zero results rather than a failed one.
        /// </summary>
        public List<GeometryExtractionResult> ExtractCirclesFromCloudPlane(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double Tolerance)
        {
            return [];
        }

        public List<GeometryExtractionResult> ExtractSlotsFromCloudPlane(CancellationToken token, List<NVector3> pointCloud, NVector3 seedPoint, double Tolerance, bool Roundslot)
        {
            return [];
        }

        /// <summary>
        /// Returns a default Circle even when the nominal geometry is another shape, and ignores
        /// the point, direction and boundary lists.
        /// </summary>
        public GeometryExtractionResult ExtractThinGeometryFromCloud(CancellationToken token, GeometryBase nominalGeometry, List<NVector3> pointCloud, List<NVector3f> pointDirections, List<NVector3> boundaryPoints, List<NVector3f> boundaryPointDirections, double radialOffset, double radialBandWidth, bool noiseFilter, bool useBoundaryPoints, string featureName)
        {
            return new GeometryExtractionResult { GeometryResult = new Circle(), Successful = true };
        }

        public GeometryExtractionResult ExtractThinGeometryFromMesh(CancellationToken token, GeometryBase nominalGeometry, NMesh measuredMesh, double radialOffset, double radialBandWidth, bool noiseFilter, string featureName)
        {
            return new GeometryExtractionResult { GeometryResult = new Circle(), Successful = true };
        }

        /// <summary>
        /// Works like the thin geometry calls but yields a default Slot; the nominal slot's type
        /// and size are not carried into the result.
        /// </summary>
        public GeometryExtractionResult ExtractThinSlot(CancellationToken token, Slot nominalSlot, List<NVector3> pointCloud, List<NVector3f> scanDirections, List<NVector3> boundaryPoints, List<NVector3f> boundaryPointDirections, double radialOffset, double radialBandWidth, bool noiseFilter, bool useBoundaryPoints, string featureName)
        {
            return new GeometryExtractionResult { GeometryResult = new Slot(), Successful = true };
        }

        /// <summary>
        /// The optional cancellation token comes last here, while the cloud-based methods take it
        /// first; it is unused either way.
        /// </summary>
        public GeometryExtractionResult ExtractSphereFromMesh(NMesh measuredMesh, IList<NVector3> seedPoints, double tolerance, CancellationToken cancel = default)
        {
            return new GeometryExtractionResult { GeometryResult = new Sphere(), Successful = true };
        }

        public GeometryExtractionResult ExtractCylinderFromMesh(NMesh m, IList<NVector3> seedPoints, double tolerance, CancellationToken cancel = default)
        {
            return new GeometryExtractionResult { GeometryResult = new Cylinder(), Successful = true };
        }

        /// <summary>
        /// This mesh call takes no token and returns a plain Plane rather than a BoundedPlane.
        /// </summary>
        public GeometryExtractionResult ExtractPlaneFromMesh(NMesh m, NVector3 seedPoint, double tolerance)
        {
            return new GeometryExtractionResult { GeometryResult = new Plane(), Successful = true };
        }
    }
}
