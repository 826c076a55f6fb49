// Stand-in for RshDllNet: the common part of the kernel's features (position and axes are kept here).
using RshDllNet;
using valradex.Data.Cloud;
using valradex.Math;
using valradex.Point;

namespace valradex.Data.Feature
{
    public abstract class MGFeatureBase : Wrapper, IMGFeature
    {
        protected MGPointT<double> _center;
        protected MGVectorT<double>? _normal;
        protected MGVectorT<double>? _xDir;

        public abstract MGFeatureType Type();

        public MGPointT<double> GetCenter() => _center;

        public void SetCenter(MGPointT<double> iCenter) => _center = iCenter;

        public MGVectorT<double>? GetNormalDir() => _normal;

        public MGVectorT<double>? GetXDir() => _xDir;

        public short SetNormalDir(MGVectorT<double> iNormalDir)
        {
            _normal = iNormalDir;
            return 0;
        }

        public short SetNormals(MGVectorT<double> iNormalDir, MGVectorT<double> iXDir)
        {
            _normal = iNormalDir;
            _xDir = iXDir;
            return 0;
        }

        public bool IsInitialized() => _normal.HasValue;

        public void InitNull()
        {
            _center = default;
            _normal = null;
            _xDir = null;
        }

        public void Translate(MGVectorT<double> VectorToAdd) => _center = _center + VectorToAdd;

        #region Kernel calls (no native kernel here)
        public void CopyFeature(Data.Feature.IMGFeature ObjToCopy) => throw Kernel.Missing();
        public bool Transform(Math.Algebra.IMMatrix3x4 iMatToMult) => throw Kernel.Missing();
        public uint DiscretizeNumber(double DiscValue) => throw Kernel.Missing();
        public double DiscretizeDeviation(uint NbPoint) => throw Kernel.Missing();
        public int GetBoundingBox(ref MGPointT<double> TheLowerPoint, ref MGPointT<double> TheUpperPoint) => throw Kernel.Missing();
        public short GetHighestPoint(MGVectorT<double> iDirection, ref MGPointT<double> oHighestPnt) => throw Kernel.Missing();
        public MGVectorT<double>? GetYDir() => throw Kernel.Missing();
        public double GetMainDimension() => throw Kernel.Missing();
        public double GetSecondDimension() => throw Kernel.Missing();
        public bool IsPlanar() => throw Kernel.Missing();
        public MGPointT<double> GetClosestVertex(MGPointT<double> iPoint) => throw Kernel.Missing();
        public Math.Algebra.IMMatrix3x4 GetMatrix() => throw Kernel.Missing();
        public Math.Algebra.IMMatrix3x4 GetNormedMatrix() => throw Kernel.Missing();
        public double PointDistance(MGPointT<double> iPoint, bool iCalcIn3D = true, MGPointT<double>? ProjPoint = default, MGVectorT<double>? localNormal = default) => throw Kernel.Missing();
        public double GetSurface() => throw Kernel.Missing();
        public double GetPerimeter() => throw Kernel.Missing();
        public void Reverse() => throw Kernel.Missing();
        public IList<Data.Line.IMMultiline> GetBorders() => throw Kernel.Missing();
        public void SetOuterState(bool _iState) => throw Kernel.Missing();
        public bool GetOuterState() => throw Kernel.Missing();
        public void InvertOuterState() => throw Kernel.Missing();
        bool Data.IMGComp.Transform(Math.Algebra.IMMatrix3x4 MatToMult) => throw Kernel.Missing();
        #endregion
    }
}
