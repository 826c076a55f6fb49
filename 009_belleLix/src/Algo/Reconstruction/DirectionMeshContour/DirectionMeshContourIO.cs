/*
 * Holds what the direction-based mesh contour operation uses. Input carries a point cloud, a list
 * of contour multilines, an optional direction and a tolerance that is 0.0 when unset. InOut
 * carries the mesh to upgrade.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.DirectionMeshContour
{
    public class Input
    {
        public valradex.Data.Cloud.IMPointCloud Cloud;
        public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> Contours;
        /// nullable
        public System.Nullable<valradex.Math.MGVectorT<Double>> Direction;
        /// Default value = 0.0
        public Double Tolerance;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh MeshToUpgrade;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
