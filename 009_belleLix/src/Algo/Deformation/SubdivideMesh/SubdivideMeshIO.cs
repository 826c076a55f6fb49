/*
 * Holds what mesh subdivision uses. Input carries a progress delegate, an optional list of border
 * multilines, a geometry flag starting false, a maximum size defaulting to -1 and a split flag
 * starting true. It also carries a limit angle built from 90 degrees, which FromDegree turns into
 * 90 × π/180 ≈ 1.570796 radians. InOut carries the mesh.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Deformation.SubdivideMesh
{
    public class Input
    {
        /// <summary>
        /// This field is null unless the caller supplies a delegate.
        /// </summary>
        public valradex.ProgressDelegate Thermo;
        // Input
        /// nullable
        public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> BorderTable;
        /// Default value = false
        public bool PreserveGeometry = false;
        /// Default value = -1
        public Double SizeMax = -1.000000;
        /// Default value = true
        public bool SplitFree = true;
        /// Default value = 1.570796
        public belleLix.Unit.Radian LimitAngle = belleLix.Unit.Radian.FromDegree(90);
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh Mesh;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
