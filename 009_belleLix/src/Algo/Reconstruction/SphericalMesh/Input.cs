/*
 * Holds what spherical meshing of a point cloud uses. Input carries the cloud, a scan position,
 * distances, a deviation, an alpha, triangle size bounds, an unsigned triangle maximum, a packet
 * size and a progress delegate.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.SphericalMesh
{
    public class Input
    {
        public valradex.Data.Cloud.IMPointCloud Cloud;
        // Input
        public valradex.Point.MGPointT<Double> ScanPos;
        public Double MinimumAverageDist;
        public Double Deviation;
        /// <summary>
        /// This field is 64-bit unsigned, so large counts fit, and it is 0 when unset.
        /// </summary>
        public System.UInt64 MaximumNumberOfTriangles;
        public Double Alpha;
        public Double MinimumTriangleSize;
        public Double MaximumTriangleSize;
        /// <summary>
        /// This field is 32-bit unsigned and has no initializer, so it is 0 until set.
        /// </summary>
        public System.UInt32 MinimumPacketSize;
        public valradex.ProgressDelegate ProgressBar;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
