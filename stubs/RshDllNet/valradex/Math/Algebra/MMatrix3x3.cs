// Stand-in for RshDllNet: the kernel's 3x3 matrix (row-major), with the arithmetic the callers use.
using RshDllNet;
using valradex.Math;
using valradex.Point;

namespace valradex.Math.Algebra
{
    public class MMatrix3x3 : Wrapper, IMMatrix3x3
    {
        internal readonly double[] M = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

        public void InitIdentity()
        {
            Array.Clear(M);
            M[0] = M[4] = M[8] = 1;
        }

        public bool IsIdentity() => M.SequenceEqual(new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 });

        /// <summary>
        /// Rotation about AxisVect; Unit 1 gives the angle in degrees, otherwise in radians.
        /// </summary>
        public int InitRot(MGVectorT<double> AxisVect, double Ang, int Unit)
        {
            double n = System.Math.Sqrt(AxisVect.X * AxisVect.X + AxisVect.Y * AxisVect.Y + AxisVect.Z * AxisVect.Z);
            if (n == 0)
            {
                return 1;
            }
            double x = AxisVect.X / n, y = AxisVect.Y / n, z = AxisVect.Z / n;
            double a = Unit == 1 ? Ang * System.Math.PI / 180 : Ang, c = System.Math.Cos(a), s = System.Math.Sin(a), t = 1 - c;
            double[] r = { t * x * x + c, t * x * y - s * z, t * x * z + s * y, t * x * y + s * z, t * y * y + c, t * y * z - s * x, t * x * z - s * y, t * y * z + s * x, t * z * z + c };
            r.CopyTo(M, 0);
            return 0;
        }

        public MGVectorT<double> GetRow(byte Row_number_starting_at_1)
        {
            int i = (Row_number_starting_at_1 - 1) * 3;
            return new MGVectorT<double>(M[i], M[i + 1], M[i + 2]);
        }

        public MGVectorT<double> GetDirX() => GetRow(1);

        public MGVectorT<double> GetDirY() => GetRow(2);

        public MGVectorT<double> GetDirZ() => GetRow(3);

        public IMMatrix3x3 Transform(IMMatrix3x3 Matrix_On_Right_of_Operator)
        {
            var b = ((MMatrix3x3)Matrix_On_Right_of_Operator).M;
            var result = new MMatrix3x3();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    result.M[i * 3 + j] = M[i * 3] * b[j] + M[i * 3 + 1] * b[3 + j] + M[i * 3 + 2] * b[6 + j];
                }
            }
            return result;
        }

        public MGVectorT<double> Transform(MGVectorT<double> VectorToMult) =>
            new(M[0] * VectorToMult.X + M[1] * VectorToMult.Y + M[2] * VectorToMult.Z,
                M[3] * VectorToMult.X + M[4] * VectorToMult.Y + M[5] * VectorToMult.Z,
                M[6] * VectorToMult.X + M[7] * VectorToMult.Y + M[8] * VectorToMult.Z);

        public MGPointT<double> Transform(MGPointT<double> PointToMult) =>
            new(Transform(new MGVectorT<double>(PointToMult.X, PointToMult.Y, PointToMult.Z)));

        public void ToAxisAngle(ref MGVectorT<double> rkAxis, ref double rfAngle)
        {
            rfAngle = System.Math.Acos(System.Math.Clamp((M[0] + M[4] + M[8] - 1) / 2, -1, 1));
            var axis = new MGVectorT<double>(M[7] - M[5], M[2] - M[6], M[3] - M[1]);
            double n = System.Math.Sqrt(axis.X * axis.X + axis.Y * axis.Y + axis.Z * axis.Z);
            rkAxis = n > 1e-12 ? new MGVectorT<double>(axis.X / n, axis.Y / n, axis.Z / n) : MGVectorT<double>.zAxis();
        }

        #region Kernel calls (no native kernel here)
        /// <summary>
        /// Each member in this region throws from Kernel.Missing; only identity, the axis-angle
        /// InitRot, row access, the matrix, vector and point products and ToAxisAngle are computed
        /// in this stub.
        /// </summary>
        public Math.Algebra.IMMatrix3x3 Transform(double iValueToMult) => throw Kernel.Missing();
        public bool IsEqual(Math.Algebra.IMMatrix3x3 MatrixToCompare) => throw Kernel.Missing();
        public bool IsNotEqual(Math.Algebra.IMMatrix3x3 MatrixToCompare) => throw Kernel.Missing();
        public void ProductMatrixPoint2D(MGPointT<double> Point, ref MGPointT<double> Result) => throw Kernel.Missing();
        public void InitRow(MGVectorT<double> Row, byte position) => throw Kernel.Missing();
        public MGVectorT<double> GetColumn(byte Column_number_starting_at_1) => throw Kernel.Missing();
        public MGVectorT<double> GetDir(short iDir) => throw Kernel.Missing();
        public void SetColumn(MGVectorT<double> ColumnToSet, byte Column_number_starting_at_1) => throw Kernel.Missing();
        public int InitLandmarkZ(MGVectorT<double> Vz) => throw Kernel.Missing();
        public bool IsNull() => throw Kernel.Missing();
        public bool IsOrthonormal(bool iKeepOnlyDirectRotation = false) => throw Kernel.Missing();
        public bool IsDiagonalAndPositive() => throw Kernel.Missing();
        public void InitNull() => throw Kernel.Missing();
        public void InitRotOx(double Rotation_angle_in_radian) => throw Kernel.Missing();
        public void InitRotOy(double Rotation_angle_in_radian) => throw Kernel.Missing();
        public void InitRotOz(double Rotation_angle_in_radian) => throw Kernel.Missing();
        public int InitRotOz(MGVectorT<double> Vector_with_Yzero_after_rotation) => throw Kernel.Missing();
        public int InitRotOz(MGPointT<double> Point_with_Yzero_after_rotation) => throw Kernel.Missing();
        public int InitRotOz(MGVectorT<double> Fixed_Vector, MGVectorT<double> Vector_to_Align_on_Fixed_Vector) => throw Kernel.Missing();
        public int InitRotOz(MGPointT<double> Fixed_Point, MGPointT<double> Point_to_Align_on_Fixed_Point) => throw Kernel.Missing();
        public int InitRot(MGVectorT<double> Fixed_Vector, MGVectorT<double> Vector_to_Align_on_Fixed_Vector) => throw Kernel.Missing();
        public int InitRot(MGPointT<double> Fixed_Point, MGPointT<double> Point_to_Align_on_Fixed_Point) => throw Kernel.Missing();
        public int InitRot(MGVectorT<double> FixedVector1, MGVectorT<double> FixedVector2, MGVectorT<double> MobileVector1, MGVectorT<double> MobileVector2) => throw Kernel.Missing();
        public int InitRot(MGPointT<double> FixedPoint1, MGPointT<double> FixedPoint2, MGPointT<double> MobilePoint1, MGPointT<double> MobilePoint2) => throw Kernel.Missing();
        public int InitRot(double AngX, double AngY, double AngZ, short Unit, short iSequence) => throw Kernel.Missing();
        public void InitVal(double V1, double V2, double V3, double V4, double V5, double V6, double V7, double V8, double V9) => throw Kernel.Missing();
        public Math.Algebra.IMMatrix3x3 Transpose() => throw Kernel.Missing();
        public double Determinant() => throw Kernel.Missing();
        public int InitInverse(Math.Algebra.IMMatrix3x3 iMat) => throw Kernel.Missing();
        public void InitFromVect(MGVectorT<double> VDir1, int Dir1, MGVectorT<double> VDir2, int Dir2) => throw Kernel.Missing();
        public void ComputeSVD(Math.Algebra.IMMatrix3x3 U, Math.Algebra.IMMatrix3x3 S, Math.Algebra.IMMatrix3x3 Vt) => throw Kernel.Missing();
        public void ComputeGramSchmidtOrtho(Math.Algebra.IMMatrix3x3 ortho) => throw Kernel.Missing();
        public void Interpolate(double iParam, Math.Algebra.IMMatrix3x3 iMat0, Math.Algebra.IMMatrix3x3 iMat1) => throw Kernel.Missing();
        public Math.Algebra.IMMatrix3x3 TimesTranspose(Math.Algebra.IMMatrix3x3 iMat) => throw Kernel.Missing();
        public MGVectorT<double> GetScaleXYZ() => throw Kernel.Missing();
        public bool IsScaleTransform() => throw Kernel.Missing();
        public bool IsRotationTransform() => throw Kernel.Missing();
        #endregion
    }
}
