// Stand-in for RshDllNet: the kernel's cylinder feature (its defining values are kept; fitting needs the kernel).
using RshDllNet;
using valradex.Data.Cloud;
using valradex.Math;
using valradex.Point;

namespace valradex.Data.Feature
{
    public class MFCylinder : MGFeatureBase, IMFCylinder
    {
        private double _radius;
        private double _length;

        public override MGFeatureType Type() => MGFeatureType.CYLINDER;

        public void Init(MGPointT<double> iCenter, MGVectorT<double> iNormalDir, double iRadius, double iLength)
        {
            _center = iCenter;
            _normal = iNormalDir;
            _radius = iRadius;
            _length = iLength;
        }

        public double GetRadius() => _radius;

        public void SetRadius(double iRadius) => _radius = iRadius;

        public double GetLength() => _length;

        public void SetLength(double iLength) => _length = iLength;

        #region Kernel calls (no native kernel here)
        public double GetDiameter() => throw Kernel.Missing();
        public int IntLine3DCylinder(ref MGPointT<double> _oProjectedPt1, ref MGPointT<double> _oProjectedPt2, MGPointT<double> _iPointToProject, MGVectorT<double> _iVectorDirection) => throw Kernel.Missing();
        public Data.Line.IMMultiline PlaneIntersection(Data.Feature.IMFPlane iThePlane) => throw Kernel.Missing();
        public MGPointT<double> GetBaseCenter() => throw Kernel.Missing();
        public MGPointT<double> GetTopCenter() => throw Kernel.Missing();
        public MGPointT<double> GetGravityCenter() => throw Kernel.Missing();
        public Data.Feature.IMFCircle GetBaseCircle() => throw Kernel.Missing();
        public Data.Feature.IMFCircle GetTopCircle() => throw Kernel.Missing();
        #endregion
    }
}
