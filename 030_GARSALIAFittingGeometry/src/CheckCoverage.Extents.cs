using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;

namespace GARSALIA.Fitting.Geometry
{
    public static partial class CheckCoverage
    {
        /// <summary>
        /// Spread of the points (standard deviations along their principal directions, largest
        /// first). covFactorX is the smaller over the larger spread square to the axis (or of the two
        /// largest spreads without an axis), 1 for even coverage; covFactorZ is the spread along the
        /// axis over the largest square to it. All null for fewer than three points.
        /// </summary>
        private static (double? covFactorX, double? covFactorZ, double[] extents) RunCheck(IEnumerable<NVector3> va, NVector3 axis)
        {
            List<NVector3> pts = va?.ToList();
            if (pts == null || pts.Count < 3)
                return (null, null, null);
            NVector3 c = pts.Avg();
            double[] extents = Spreads(pts.Select(p => p - c).ToList());
            if (!axis.IsValid())
                return (extents[0] > 0 ? extents[1] / extents[0] : null, null, extents);

            NVector3 z = axis.Normalize();
            var across = pts.Select(p => (p - c) - z * (p - c).Dot(z)).ToList();
            double[] spread = Spreads(across);
            double along = Math.Sqrt(pts.Average(p => Math.Pow((p - c).Dot(z), 2)));
            if (spread[0] <= 0)
                return (null, null, extents);
            return (spread[1] / spread[0], along / spread[0], extents);
        }

        private static double[] Spreads(List<NVector3> centred)
        {
            var cov = new double[3, 3];
            foreach (NVector3 d in centred)
            {
                double[] v = { d.x, d.y, d.z };
                for (int r = 0; r < 3; r++)
                    for (int k = 0; k < 3; k++)
                        cov[r, k] += v[r] * v[k] / centred.Count;
            }
            return MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.DenseOfArray(cov).Evd().EigenValues
                .Select(e => Math.Sqrt(Math.Max(0, e.Real))).OrderByDescending(e => e).ToArray();
        }
    }
}
