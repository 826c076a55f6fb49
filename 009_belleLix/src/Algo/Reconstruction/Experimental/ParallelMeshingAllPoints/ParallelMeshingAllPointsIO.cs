/*
 * Holds what experimental parallel meshing uses. Input carries a point cloud, a save path string,
 * a maximum edge length, a per-box point limit defaulting to 1000000 and a progress delegate.
 * Output carries two unsigned box counts.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.Experimental.ParallelMeshingAllPoints
{
    public class Input
    {
        public valradex.Data.Cloud.IMPointCloud Cloud;
        /// <summary>
        /// This field is a string reference, null until assigned.
        /// </summary>
        public string PathToSaveMeshes;
        public double MaxEdgeLength;
        /// These temporary meshes will be written on disk in subfolder.
        /// Default value = 1000000
        public uint MaxNumberOfPointsPerBoxes = 1000000;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        public uint NumberOfBoxes;
        public uint NumberOfFailedBoxes;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
