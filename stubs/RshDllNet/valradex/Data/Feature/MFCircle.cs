// Stand-in for RshDllNet: the kernel's circle feature (its defining values are kept; fitting needs the kernel).
using RshDllNet;
using valradex.Data.Cloud;
using valradex.Math;
using valradex.Point;

namespace valradex.Data.Feature
{
    public class MFCircle : MGFeatureBase, IMFCircle
    {
        private double _radius;

        public MFCircle()
        {
        }

        public MFCircle(IMFCircle iCircle)
        {
            Init(iCircle.GetCenter(), iCircle.GetNormalDir().GetValueOrDefault(), iCircle.GetRadius());
        }

        public override MGFeatureType Type() => MGFeatureType.CIRCLE;

        public void Init(MGPointT<double> iCenter, MGVectorT<double> iNormalDir, double iRadius)
        {
            _center = iCenter;
            _normal = iNormalDir;
            _radius = iRadius;
        }

        public double GetRadius() => _radius;

        public void SetRadius(double iRadius) => _radius = iRadius;

        #region Kernel calls (no native kernel here)
        public double GetCircumference() => throw Kernel.Missing();
        public double GetSweepAngle() => throw Kernel.Missing();
        public void SetSweepAngle(double iSweepAngle) => throw Kernel.Missing();
        public MGPointT<double> GetPointAt(double iLinearDist = 0.5) => throw Kernel.Missing();
        #endregion
    }
}
