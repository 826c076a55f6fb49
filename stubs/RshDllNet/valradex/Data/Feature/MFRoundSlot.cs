// Stand-in for RshDllNet: the kernel's round slot feature (its defining values are kept; fitting needs the kernel).
using RshDllNet;
using valradex.Data.Cloud;
using valradex.Math;
using valradex.Point;

namespace valradex.Data.Feature
{
    public class MFRoundSlot : MGFeatureBase, IMFRoundSlot
    {
        private double _length;
        private double _width;

        public MFRoundSlot()
        {
        }

        public MFRoundSlot(IMFRoundSlot iSlot)
        {
            Init(iSlot.GetCenter(), iSlot.GetNormalDir().GetValueOrDefault(), iSlot.GetXDir().GetValueOrDefault(), iSlot.GetLength(), iSlot.GetWidth());
        }

        public override MGFeatureType Type() => MGFeatureType.ROUNDSLOT;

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
        public MGPointT<double> GetCenterA() => throw Kernel.Missing();
        public MGPointT<double> GetCenterB() => throw Kernel.Missing();
        public Data.Feature.IMFCircle GetCircleA() => throw Kernel.Missing();
        public Data.Feature.IMFCircle GetCircleB() => throw Kernel.Missing();
        public double GetCircumference() => throw Kernel.Missing();
        #endregion
    }
}
