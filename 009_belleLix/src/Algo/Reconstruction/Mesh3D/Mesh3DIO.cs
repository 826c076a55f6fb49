/*
 * Holds what 3D meshing of a point cloud uses. Input carries the cloud, several tolerances and
 * distances, an EHoleOption and many flags. Only UseOldVersionOfSurfaceExtraction and
 * ForceRecalculationOfCloudNormals start true, and MinimumTriangleNumber defaults to 6. Output
 * offers both a list of meshes and a single mesh.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.Mesh3D
{
    public class Input
    {
        public valradex.Data.Cloud.IMPointCloud CloudOfPoints;
        public double DeviationError;
        public double EqualityAccuracy;
        public double MiniAverageDist;
        public double SizeTriHole;
        public bool StopHoleFillingIfIntersection;
        /// <summary>
        /// This enum field has no initializer, so it holds the enum's zero value until set.
        /// </summary>
        public EHoleOption HoleOption;
        public bool OutputListOfPoly;
        /// Default value = True
        public bool UseOldVersionOfSurfaceExtraction = true;
        /// <summary>
        /// Like the other doubles here without initializers, this field is 0 when unset.
        /// </summary>
        public double SmoothingDistanceFactor;
        /// Default value = 6
        public uint MinimumTriangleNumber = 6;
        public bool UseNormalTable;
        public bool TransferScanDirToPolyhedron;
        public bool IgnoreScanDir;
        public bool UseVoxelsWithLowNumberOfPoints;
        /// Default value = True
        public bool ForceRecalculationOfCloudNormals = true;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        /// <summary>
        /// The list and the single mesh below are separate fields, each null until assigned.
        /// </summary>
        public System.Collections.Generic.IList<valradex.Data.Surface.IMMesh> ListOfPolyhedrons;
        /// output
        public valradex.Data.Surface.IMMesh Polyhedron;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
