/*
 * Holds what the soft jaw operation uses. Input carries a mesh, normal and main axis vectors, a
 * point, three box dimensions, a grid size defaulting to 0.2 and a progress delegate. Output
 * carries a separate mesh field for the result.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Manufacturing.SoftJaw
{
    public class Input
    {
        public valradex.Data.Surface.IMMesh Mesh;
        public valradex.Math.MGVectorT<Double> NormalAxis;
        public valradex.Math.MGVectorT<Double> MainAxis;
        public valradex.Point.MGPointT<Double> Point;
        /// <summary>
        /// The three box dimensions have no initializers, so each is 0 until set.
        /// </summary>
        public Double BoxWidth;
        public Double BoxHeight;
        public Double BoxDepth;
        /// Default value = 0.2
        public Double GridSize = 0.200000;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        public valradex.Data.Surface.IMMesh Mesh;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
