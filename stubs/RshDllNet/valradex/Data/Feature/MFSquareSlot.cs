// Stand-in for RshDllNet: the kernel's square slot feature (its defining values are kept; fitting needs the kernel).
using RshDllNet;
using valradex.Data.Cloud;
using valradex.Math;
using valradex.Point;

namespace valradex.Data.Feature
{
    public class MFSquareSlot : MGFeatureBase, IMFSquareSlot
    {
        private double _length;
        private double _width;

        public MFSquareSlot()
        {
        }

        public MFSquareSlot(IMFSquareSlot iSlot)
        {
            Init(iSlot.GetCenter(), iSlot.GetNormalDir().GetValueOrDefault(), iSlot.GetXDir().GetValueOrDefault(), iSlot.GetLength(), iSlot.GetWidth());
        }

        public override MGFeatureType Type() => MGFeatureType.SQUARESLOT;

        public void Init(MGPointT<double> iCenter, MGVectorT<double> iNormalDir, MGVectorT<double> iXDir, double iLength, double iWidth)
        {
            _center = iCenter;
            _normal = iNormalDir;
            _xDir = iXDir;
            _length = iLength;
            _width = iWidth;
        }

        public double GetLength() => _length;

        public void SetLength(double iLength) => _length = iLength;

        public double GetWidth() => _width;

        public void SetWidth(double iWidth) => _width = iWidth;

        #region Kernel calls (no native kernel here)
        public int InitBest(Data.Cloud.IMPointCloud iCloud, Data.Feature.MMF_CreateMethod_SquareSlot iMethod, uint iNbPointElim = 0, Data.Cloud.IMPointCloud oWorstPoints = default, Data.Cloud.IMPointCloud oBestPoints = default, uint iForce = 0, ProgressDelegate iProgressBar = default) => throw Kernel.Missing();
        public int InitBestRectangle(Data.Cloud.IMPointCloud iCloud, uint iNbPointElim, ref double oDistWorstPoint, ref double oStandardDeviation, Data.Cloud.IMPointCloud oWorstPoints = default, Data.Cloud.IMPointCloud oBestPoints = default, ProgressDelegate iProgressBar = default) => throw Kernel.Missing();
        public int BestFit(Data.Cloud.IMPointCloud iCloud) => throw Kernel.Missing();
        #endregion
    }
}
