/*
 * Holds what ground extraction from a point cloud uses. Input carries the cloud, a step defaulting
 * to 0.5 and an angle built from 45 degrees (45 × π/180 ≈ 0.785398 radians). It also carries a
 * direction vector defaulting to (0, 0, 1), two strategy enums, four statistics flags starting
 * false and a progress delegate. Output carries a grid mesh and four clouds.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Surveying.ExtractGroundFromCloud
{
    public class Input
    {
        /// <summary>
        /// This field is a reference, null until assigned.
        /// </summary>
        public valradex.Data.Cloud.IMPointCloud Cloud;
        /// Default value = 0.5
        public Double Step = 0.500000;
        /// Default value = Common
        public GroundExtractionStrategy groundExtractionStrategy;
        /// Default value = 0.785398
        public belleLix.Unit.Radian AngleRad = belleLix.Unit.Radian.FromDegree(45);
        /// Default value = 0,0,1
        public valradex.Math.MGVectorT<Double> VectorDirection = new valradex.Math.MGVectorT<double>(0.000000, 0.000000, 1.000000);
        /// Default value = None
        public MeshingStrategy meshingStrategy;
        /// Default value = false
        public bool ComputeStatCloudGrid = false;
        /// Default value = false
        public bool ComputeStatCloudOnGround = false;
        /// Default value = false
        public bool ComputeStatCloudNotOnGround = false;
        /// Default value = false
        public bool ComputeStatCloudNoise = false;
        /// <summary>
        /// This field is a delegate reference, null until assigned.
        /// </summary>
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        /// <summary>
        /// Each of the five output fields is a separate reference that stays null unless something
        /// assigns it.
        /// </summary>
        public valradex.Data.Surface.IMMesh GridMesh;
        public valradex.Data.Cloud.IMPointCloud CloudGrid;
        public valradex.Data.Cloud.IMPointCloud CloudOnGround;
        public valradex.Data.Cloud.IMPointCloud CloudNotOnGround;
        /// .Type=selection
        public valradex.Data.Cloud.IMPointCloud CloudNoise;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
