/*
 * Holds what projecting a point onto one mesh uses. Input has the same fields as
 * ProjectPointOnClosestMesh except a single mesh in place of a list. Those fields include four
 * flags starting false, nullable direction, previous point and scan direction, and a 90-degree
 * maximum angle of about 1.570796 radians. Output carries one projected point.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Projection.ProjectPointOnMesh
{
    public class Input
    {
        /// <summary>
        /// This field is a reference, null until assigned.
        /// </summary>
        public valradex.Data.Surface.IMMesh Mesh;
        public valradex.Point.MGPointT<Double> PointToProject;
        /// nullable
        public System.Nullable<valradex.Math.MGVectorT<Double>> ProjDirection;
        /// Default value = false
        public bool ConsiderThePointToProjectAsTheOriginOfProjDir = false;
        /// Default value = false
        public bool ConsiderTriangleAsSurfacePatch = false;
        /// Default value = false
        public bool ConsiderBothExactAndCalculatedNormals = false;
        /// Default value = false
        public bool ConsiderProjDirAsUnsignedDirection = false;
        /// nullable
        public System.Nullable<valradex.Point.MGPointT<Double>> PreviousPoint;
        /// nullable
        public System.Nullable<valradex.Math.MGVectorT<Double>> PointScanDir;
        /// Default value = 1.570796
        public belleLix.Unit.Radian MaxAngleWithScanningDirection = belleLix.Unit.Radian.FromDegree(90);
    }
    public class Output
    {
        /// <summary>
        /// This field is a value type, so it holds the struct default when no value is written.
        /// </summary>
        public valradex.Point.MGPointT<Double> ProjectedPoint;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
