// Stand-in for RshDllNet: the kernel's affine matrix (rotation/scale and translation), with the
// arithmetic the callers use.
using RshDllNet;
using valradex.Math;
using valradex.Point;

namespace valradex.Math.Algebra
{
    public class MMatrix3x4 : Wrapper, IMMatrix3x4
    {
        private MMatrix3x3 _rotation = new();
        private MGVectorT<double> _translation;

        public void InitIdentity()
        {
            _rotation.InitIdentity();
            _translation = default;
        }

        public bool IsIdentity() => _rotation.IsIdentity() && _translation.X == 0 && _translation.Y == 0 && _translation.Z == 0;

        public void InitScale(MGPointT<double> Scale_center, double GlobalScale)
        {
            _rotation.InitIdentity();
            _rotation.M[0] = _rotation.M[4] = _rotation.M[8] = GlobalScale;
            _translation = new MGVectorT<double>(Scale_center.X * (1 - GlobalScale), Scale_center.Y * (1 - GlobalScale), Scale_center.Z * (1 - GlobalScale));
        }

        public IMMatrix3x3 GetRotationMatrix() => _rotation.Transform(new MMatrix3x3());

        public void SetRotationMatrix(IMMatrix3x3 iMatrix) => _rotation = (MMatrix3x3)iMatrix.Transform(new MMatrix3x3());

        public MGVectorT<double> GetTranslationVector() => _translation;

        public void SetTranslationVector(MGVectorT<double> iVect) => _translation = iVect;

        public MGPointT<double> Transform(MGPointT<double> PointToMult)
        {
            var p = _rotation.Transform(new MGVectorT<double>(PointToMult.X, PointToMult.Y, PointToMult.Z));
            return new MGPointT<double>(p.X + _translation.X, p.Y + _translation.Y, p.Z + _translation.Z);
        }

        /// <summary>
        /// This matrix applied after the argument.
        /// </summary>
        public IMMatrix3x4 Transform(IMMatrix3x4 Matrix_On_Right_of_Operator)
        {
            var right = (MMatrix3x4)Matrix_On_Right_of_Operator;
            var t = Transform(new MGPointT<double>(right._translation.X, right._translation.Y, right._translation.Z));
            return new MMatrix3x4 { _rotation = (MMatrix3x3)_rotation.Transform(right._rotation), _translation = new MGVectorT<double>(t.X, t.Y, t.Z) };
        }

        #region Kernel calls (no native kernel here)
        /// <summary>
        /// Each member in this region throws from Kernel.Missing; only identity, uniform scale, the
        /// rotation and translation accessors and the two Transform products are computed in this
        /// stub.
        /// </summary>
        public bool IsEqual(Math.Algebra.IMMatrix3x4 MatrixToCompare) => throw Kernel.Missing();
        public bool IsNotEqual(Math.Algebra.IMMatrix3x4 MatrixToCompare) => throw Kernel.Missing();
        public void ProductMatrixPoint(MGPointT<double> iPoint, ref MGPointT<double> oResult) => throw Kernel.Missing();
        public void ProductMatrixPoint2D(MGPointT<double> Point, ref MGPointT<double> Result) => throw Kernel.Missing();
        public void InitScaleXYZ(MGPointT<double> Scale_center, double XScale, double YScale, double ZScale) => throw Kernel.Missing();
        public void GetScaleXYZ(ref double oXScale, ref double oYScale, ref double oZScale) => throw Kernel.Missing();
        public int InitScaleAxis(MGPointT<double> Scale_center, MGVectorT<double> AxisVect, double Scale) => throw Kernel.Missing();
        public int InitScalePlane(MGPointT<double> Scale_center, MGVectorT<double> PlaneDir, double Scale) => throw Kernel.Missing();
        public void InitMirrorPnt(MGPointT<double> MirrorCenter) => throw Kernel.Missing();
        public void InitMirrorAxis(MGPointT<double> AxisP1, MGPointT<double> AxisP2) => throw Kernel.Missing();
        public void InitMirrorPlane(MGPointT<double> PlaneP0, MGPointT<double> PlaneP1, MGPointT<double> PlaneP2) => throw Kernel.Missing();
        public void InitMirrorPlane(MGPointT<double> PlanePnt, MGVectorT<double> NormalVect) => throw Kernel.Missing();
        public void InitRotX(MGPointT<double> RotationCenter, double AngleInRadian) => throw Kernel.Missing();
        public void InitRotY(MGPointT<double> RotationCenter, double AngleInRadian) => throw Kernel.Missing();
        public void InitRotZ(MGPointT<double> RotationCenter, double AngleInRadian) => throw Kernel.Missing();
        public int InitRot(MGPointT<double> Rot_center, MGPointT<double> Fixed_Pt, MGPointT<double> Pt_to_Align) => throw Kernel.Missing();
        public int InitRot(MGPointT<double> AxisPt1, MGPointT<double> AxisPt2, double Ang, int Unit) => throw Kernel.Missing();
        public int InitRot(MGPointT<double> AxisPt1, MGVectorT<double> AxisVect, double Ang, int Unit) => throw Kernel.Missing();
        public int InitAlign(MGPointT<double> Fixed_P1, MGPointT<double> Fixed_P2, MGPointT<double> Mobile_P1, MGPointT<double> Mobile_P2) => throw Kernel.Missing();
        public int InitAlign(MGPointT<double> Fixed_P1, MGPointT<double> Fixed_P2, MGPointT<double> Fixed_P3, MGPointT<double> Mobile_P1, MGPointT<double> Mobile_P2, MGPointT<double> Mobile_P3) => throw Kernel.Missing();
        public void InitFromVectAndOrg(MGPointT<double> Origin, MGVectorT<double> VDir1, short Dir1, MGVectorT<double> VDir2, short Dir2) => throw Kernel.Missing();
        public int InitInverse(Math.Algebra.IMMatrix3x4 iMat) => throw Kernel.Missing();
        public bool IsNull() => throw Kernel.Missing();
        public void Interpolate(double iParam, Math.Algebra.IMMatrix3x4 iMat0, Math.Algebra.IMMatrix3x4 iMat1) => throw Kernel.Missing();
        #endregion
    }
}
