// Stand-in for RshDllNet: the kernel's point cloud with normals, kept over an MGCloud.
using RshDllNet;
using valradex.Math;
using valradex.Math.Algebra;
using valradex.Point;

namespace valradex.Data.Cloud
{
    public class MPointCloud : Wrapper, IMPointCloud
    {
        internal readonly MGCloud Cloud;

        public MPointCloud() => Cloud = new MGCloud();

        public MPointCloud(IMGCloud iCloud) => Cloud = (MGCloud)iCloud;

        public IMGCloud Convert() => new MGCloud(Cloud);

        public IMPointCloud Clone() => new MPointCloud(new MGCloud(Cloud));

        public bool IsShallowCopy(IMPointCloud iOther) => iOther is MPointCloud other && other.Cloud == Cloud;

        public void AddPoint(MGPointT<double> iPoint) => Cloud.Points.Add(iPoint);

        public void AddPoint(MGPointT<double> iPoint, MGVectorT<double> iNormal)
        {
            Cloud.Points.Add(iPoint);
            Cloud.Normals.Add(iNormal);
        }

        public bool AddCloud(IMPointCloud iCloud, ProgressDelegate iThermo = null)
        {
            var other = ((MPointCloud)iCloud).Cloud;
            Cloud.Points.AddRange(other.Points);
            Cloud.Normals.AddRange(other.Normals);
            return true;
        }

        public MGPointT<double> GetPoint(MULongIndex iIndex) => Cloud.Points[(int)iIndex];

        public MULongIndex GetPointCount() => Cloud.Points.Count;

        public bool IsEmpty() => Cloud.Points.Count == 0;

        public void Translate(MGVectorT<double> iVector) => Cloud.Translate(iVector);

        public bool Transform(IMMatrix3x4 iMatrix) => Cloud.Transform(iMatrix);

        #region Kernel calls (no native kernel here)
        public bool Compact() => throw Kernel.Missing();
        public Data.Cloud.MPointCloudExitCodeComputeNormal ComputeNormals(double iNeighborhoodSearchRadius = 0.0, bool iPatchByPatch = false, bool iLastPatch = false, bool iOnlyUndefinedNormal = false, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public bool NewPatch(ulong iUID, MGPointT<double>? iScannerPosition = default, MGVectorT<double>? iNormalOrientation = default, string iName = default) => throw Kernel.Missing();
        public bool NewTile(ulong iUID, uint iNumRows, uint iNumCols, MGPointT<double>? iScannerPosition = default, MGVectorT<double>? iNormalOrientation = default) => throw Kernel.Missing();
        public MGPointT<double> ComputeCentroid() => throw Kernel.Missing();
        public double ComputeMaxDimension() => throw Kernel.Missing();
        public void CreateSpaceTree(Data.Cloud.MPointCloudSpaceTreeWaitMode iWaitMode = (Data.Cloud.MPointCloudSpaceTreeWaitMode)1) => throw Kernel.Missing();
        public bool HasSpaceTree() => throw Kernel.Missing();
        public void CreateDensitySpaceTree(double iDensity, bool iKeepOnePoint = false, bool iCenterOfTheGrid = false) => throw Kernel.Missing();
        public bool HasDensitySpaceTree() => throw Kernel.Missing();
        public void DeleteSpaceTree() => throw Kernel.Missing();
        public void UnshareAllData() => throw Kernel.Missing();
        public bool IsScanningDirectionDefinedOnAllPoints() => throw Kernel.Missing();
        public bool IsScanningPositionDefinedOnAllPoints() => throw Kernel.Missing();
        #endregion
    }
}
