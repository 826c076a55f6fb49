/*
 * Holds the cylinder fit's solver state: the axis origin localBegin, the axis direction and the
 * radius. SetParamsFromGeometry or GuessTaubin fills these fields, and EvaluateSystem and
 * GetGeometryFromParams read them. Residuals are radial distances less the radius, corrected by
 * the probe offset on the measured side. The initial guess tries each principal direction of the
 * points as the axis.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry
{
    public partial class CylinderFit
    {
        /// <summary>Distance from the axis less the radius, with the probe offset taken towards the material.</summary>
        public override void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
        {
            for (int i = 0; i < points.Count; i++)
            {
                cancelToken.ThrowIfCancellationRequested();
                FitPoint p = points[i];
                double offset = IgnoreOffset ? 0 : p.offset;
                // Worked example with radius 10 and offset 0.5: measured outside, a point 10.5
                // from the axis gives 10.5 - 10 - 0.5 = 0; measured inside, a point 9.5 from the
                // axis gives 9.5 - 10 + 0.5 = 0.
                p.error = p.errorRadial = p.pt.DistanceFromAxisToPointGivenStartAndDirection(ref localBegin, ref direction)
                                          - radius - (MeasuredOutside ? offset : -offset);
                rhsResult[i] = p.error;
            }
        }

        /// <summary>Takes axis and radius from a cylinder; anything else (or null) changes nothing.</summary>
        public override void SetParamsFromGeometry(GeometryBase geomIn)
        {
            // The centroid is computed before the type check, so even a non-cylinder input sets it
            // up.
            ComputeDataCentroidIfNeeded();
            if (geomIn is not Cylinder cylinder)
                return;
            localBegin = cylinder.GetOrigin();
            // The axis is made unit length so the dot products below measure true lengths along
            // it.
            direction = cylinder.GetAxis().Normalize();
            radius = cylinder.Radius;
        }

        /// <summary>The cylinder spans the points along the axis.</summary>
        protected override void GetGeometryFromParams(out GeometryBase geomOut)
        {
            var cylinder = (Cylinder)MakeProperGeometryType();
            cylinder.Radius = radius;
            cylinder.InwardPositiveNormals = !MeasuredOutside;
            cylinder.Set(localBegin, direction);
            if (points.Count > 0)
            {
                var along = points.Select(p => (p.pt - localBegin).Dot(direction)).ToList();
                // If projections run from -2 to 5, the ends are placed 2 before and 5 after
                // localBegin along the axis.
                cylinder.SetEndPoints(localBegin + direction * along.Min(), localBegin + direction * along.Max());
            }
            geomOut = cylinder;
        }

        /// <summary>Positive when the direction points in towards the axis (measured from outside).</summary>
        protected override double? IsDirectionInward(NVector3 point, NVector3 probingDirection)
        {
            NVector3 radial = point - localBegin;
            // Removing the axial part leaves the outward radial vector from the axis to the point.
            radial -= direction * radial.Dot(direction);
            return -radial.Normalize().Dot(probingDirection);
        }

        /// <summary>
        /// Quick start: the axis through the centroid along whichever principal direction of the
        /// points leaves the smallest spread of distances, the radius their mean distance.
        /// </summary>
        private bool GuessTaubin(CancellationToken cancelTokenIn)
        {
            if (points.Count < GetRequiredPointCount())
                return false;
            NVector3 c = DataCentroid;
            // The scatter is not divided by the point count; scaling does not change its
            // eigenvectors.
            var cov = new double[3, 3];
            foreach (FitPoint p in points)
            {
                NVector3 d = p.pt - c;
                double[] v = { d.x, d.y, d.z };
                for (int r = 0; r < 3; r++)
                    for (int k = 0; k < 3; k++)
                        cov[r, k] += v[r] * v[k];
            }
            var evd = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.DenseOfArray(cov).Evd();
            double bestSpread = double.MaxValue;
            for (int col = 0; col < 3; col++)
            {
                cancelTokenIn.ThrowIfCancellationRequested();
                NVector3 axis = new NVector3(evd.EigenVectors[0, col], evd.EigenVectors[1, col], evd.EigenVectors[2, col]).Normalize();
                var dist = points.Select(p => p.pt.DistanceFromAxisToPointGivenStartAndDirection(ref c, ref axis)).ToList();
                double mean = dist.Avg();
                double spread = dist.Sum(d => (d - mean) * (d - mean));
                // A strict comparison keeps the first direction on a tie; the winning axis's mean
                // distance becomes the radius.
                if (spread < bestSpread)
                    (bestSpread, localBegin, direction, radius) = (spread, c, axis, mean);
            }
            if (LockRadius.HasValue)
                radius = LockRadius.Value;
            AutoSetMeasuredOutsideIfNeeded();
            return ValidateGeometry();
        }
    }
}
