/*
 * Replaces Gaussian areal filtering with a pass-through. It returns a copy of the measured points,
 * the nominal normals converted with ToNVector3f, an empty index list, false and an empty string,
 * and ignores every other argument.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GARSALIA.Fitting.Geometry
{
    internal class SurfaceFilteringProviderTestDouble : ISurfaceFiltering
    {
        public (List<NVector3>, List<NVector3f>, List<int>, bool, string) GaussianFilterForArealScans(List<NVector3> nominalPoints, List<NVector3> nominalSurfaceNormals, List<NVector3> measuredPoints, double lambda_c, bool robust, bool enablePointThinning, CancellationToken cancellationToken)
        {
            return (measuredPoints.ToList(), nominalSurfaceNormals.Select(n => n.ToNVector3f()).ToList(), new List<int>(), false, string.Empty);
        }
    }
}
