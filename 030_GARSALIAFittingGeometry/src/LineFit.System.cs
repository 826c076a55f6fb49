namespace GARSALIA.Fitting.Geometry
{
    using GARSALIA.Core;
    using GARSALIA.Geometry;
    using System.Linq;
    using System.Threading;

    public partial class LineFit
    {
        /// <summary>Distance of each point from the line.</summary>
        public override void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
        {
            for (int i = 0; i < points.Count; i++)
            {
                cancelToken.ThrowIfCancellationRequested();
                FitPoint p = points[i];
                p.error = p.errorRadial = p.pt.DistanceFromAxisToPointGivenStartAndDirection(localBegin, direction);
                rhsResult[i] = p.error;
            }
        }

        public override void SetParamsFromGeometry(GeometryBase geomIn)
        {
            ComputeDataCentroidIfNeeded();
            if (geomIn is not Line line)
                return;
            localBegin = line.GetOrigin();
            direction = line.GetAxis().Normalize();
        }

        /// <summary>The line runs between the extreme projections of the points.</summary>
        protected override void GetGeometryFromParams(out GeometryBase geomOut)
        {
            var line = (Line)MakeProperGeometryType();
            line.SetFromEndpoints(localBegin, localBegin + direction);
            if (points.Count > 0)
                line.AdjustEndsToMatchExtrema(points.Select(p => p.pt), true);
            geomOut = line;
        }

        /// <summary>
        /// The line through the centroid along the points' direction of widest spread; null when
        /// the points do not give one direction clearly (fewer than three, or no spread).
        /// </summary>
        private Line GuessUsingSVD()
        {
            if (points.Count < 3)
                return null;
            NVector3 c = DataCentroid;
            var m = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.Dense(points.Count, 3, (i, j) =>
                j == 0 ? points[i].pt.x - c.x : j == 1 ? points[i].pt.y - c.y : points[i].pt.z - c.z);
            var svd = m.Svd(true);
            if (svd.S[0] <= 0)
                return null;
            var dir = new NVector3(svd.VT[0, 0], svd.VT[0, 1], svd.VT[0, 2]);
            var line = new Line();
            line.SetFromEndpoints(c, c + dir);
            return line;
        }
    }
}
