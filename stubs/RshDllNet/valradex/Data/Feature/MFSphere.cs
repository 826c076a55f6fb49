// Stand-in for RshDllNet: the kernel's sphere feature (its defining values are kept; fitting needs the kernel).
using RshDllNet;
using valradex.Data.Cloud;
using valradex.Math;
using valradex.Point;

namespace valradex.Data.Feature
{
    public class MFSphere : MGFeatureBase, IMFSphere
    {
        private double _radius;

        public override MGFeatureType Type() => MGFeatureType.SPHERE;

        public void Init(MGPointT<double> iCenter, double iRadius)
        {
            _center = iCenter;
            _radius = iRadius;
        }

        public double GetRadius() => _radius;

        public void SetRadius(double iRadius) => _radius = iRadius;

        #region Kernel calls (no native kernel here)
        public double GetVolume() => throw Kernel.Missing();
        #endregion
    }
}
