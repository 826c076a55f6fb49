/*
 * Holds what projecting a multiline onto a mesh uses. Input carries the mesh, the multiline, an
 * optional direction, six flags and a progress delegate. Of the six flags only FillHoles starts
 * true. Output separates the results into projected multilines, unprojected multilines and
 * unprojected points.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Projection.ProjectMultilineOnMesh
{
    public class Input
    {
        /// <summary>
        /// This field is a reference, null until assigned.
        /// </summary>
        public valradex.Data.Surface.IMMesh Mesh;
        // Input
        // Input
        public valradex.Data.Line.IMMultiline MultilineToProject;
        // Input
        /// nullable
        public System.Nullable<valradex.Math.MGVectorT<Double>> Direction;
        /// Default value = false
        public bool AddIntermediatePoints = false;
        /// Default value = false
        public bool Detect3DProjectionOnSharpEdge = false;
        /// Default value = false
        public bool KeepColorVal = false;
        /// Default value = true
        public bool FillHoles = true;
        /// Default value = false
        public bool SignedProjection = false;
        /// Default value = false
        public bool KeepUnprojectedPointsAndLines = false;
        /// <summary>
        /// The delegate field starts null, so no progress is reported unless the caller supplies
        /// one.
        /// </summary>
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        /// <summary>
        /// The projected and unprojected lists are both reference fields left null until something
        /// assigns them.
        /// </summary>
        public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> ProjectedMultilines;
        public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> UnprojectedMultilines;
        /// <summary>
        /// Unlike the two lists, this field is a plain array of point values.
        /// </summary>
        public valradex.Point.MGPointT<Double>[] UnprojectedPoints;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
