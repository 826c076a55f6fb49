/*
 * Holds what projecting a point onto the nearest of several meshes uses. Input carries the mesh
 * list, the point, an optional direction, four flags that start false, an optional previous point
 * and scan direction, and a maximum angle built from 90 degrees (≈ 1.570796 radians). Output
 * carries one projected point.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Projection.ProjectPointOnClosestMesh
{
    public class Input
    {
        /// <summary>
        /// This is a list rather than a single mesh; it is null until assigned.
        /// </summary>
        public System.Collections.Generic.IList<valradex.Data.Surface.IMMesh> Meshes;
        /// <summary>
        /// This point is a value type, so it is never null and defaults to the struct's default.
        /// </summary>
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
        /// This field is a value type, so it always holds a point, even if no projection was
        /// written to it.
        /// </summary>
        public valradex.Point.MGPointT<Double> ProjectedPoint;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
