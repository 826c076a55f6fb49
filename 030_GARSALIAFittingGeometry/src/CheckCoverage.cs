/*
 * Turns the tuple from RunCheck into a coverage score for each shape. Circles and planes take its
 * first factor. Cylinders also pass their axis and take the first two factors. Spheres derive a
 * ratio from the three extents.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry
{
    public static partial class CheckCoverage
    {
        public static double? CheckCircle(IEnumerable<NVector3> va)
        {
            (double? covFactorX, _, _) = RunCheck(va, NVector3.Invalid);
            return covFactorX;
        }

        public static (double? covFactorX, double? covFactorZ) CheckCylinder(IEnumerable<NVector3> va, NVector3 zAxis)
        {
            (double? covFactorX, double? covFactorZ, _) = RunCheck(va, zAxis);
            return (covFactorX, covFactorZ);
        }

        public static double? CheckSphere(IEnumerable<NVector3> va)
        {
            (_, _, double[] extents) = RunCheck(va, NVector3.Invalid);
            if (extents == null)
            {
                return null;
            }

            // This reduces to extents[1]*extents[2]/extents[0]^2. For extents 4, 2, 2 that is
            // 16/64 = 0.25.
            return extents[0] * extents[1] * extents[2] / Math.Pow(extents[0], 3);
        }

        public static double? CheckPlane(IEnumerable<NVector3> va)
        {
            (double? covFactorX, _, _) = RunCheck(va, NVector3.Invalid);
            return covFactorX;
        }
    }
}
