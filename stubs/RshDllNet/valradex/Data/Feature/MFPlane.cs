// Stand-in for RshDllNet: the kernel's plane feature (its defining values are kept; fitting needs the kernel).
using RshDllNet;
using valradex.Data.Cloud;
using valradex.Math;
using valradex.Point;

namespace valradex.Data.Feature
{
    public class MFPlane : MGFeatureBase, IMFPlane
    {
        public MFPlane()
        {
        }

        public MFPlane(MGPointT<double> iCenter, MGVectorT<double> iNormalDir) => Init(iCenter, iNormalDir);

        public override MGFeatureType Type() => MGFeatureType.PLANE;

        public void Init(MGPointT<double> iCenter, MGVectorT<double> iNormalDir)
        {
            _center = iCenter;
            _normal = iNormalDir;
        }

        #region Kernel calls (no native kernel here)
        public bool IsEqual(Data.Feature.IMFPlane iObjToCompare) => throw Kernel.Missing();
        public bool IsNotEqual(Data.Feature.IMFPlane iObjToCompare) => throw Kernel.Missing();
        public MGVectorT<double> GetOrientedNormal() => throw Kernel.Missing();
        public void Init(MGPointT<double> iCenter, MGVectorT<double> iNormalDir, MGVectorT<double> iXDir, double iLength, double iWidth) => throw Kernel.Missing();
        public int Init(Data.Line.IMMultiline iMultiline) => throw Kernel.Missing();
        public bool Init(MGPointT<double> P0, MGPointT<double> P1, MGPointT<double> P2) => throw Kernel.Missing();
        public int Init(ref MGPointT<double>[] iPointTable, MGPointT<double>? iCenter = default, MGVectorT<double>? iNormal = default, MGVectorT<double>? iXDir = default, double? iWidth = default, double? iLength = default) => throw Kernel.Missing();
        public double GetLength() => throw Kernel.Missing();
        public void SetLength(double iLength) => throw Kernel.Missing();
        public double GetWidth() => throw Kernel.Missing();
        public void SetWidth(double iWidth) => throw Kernel.Missing();
        public int OptimizeOrientation(Data.Cloud.IMGCloud iCloud) => throw Kernel.Missing();
        #endregion
    }
}
