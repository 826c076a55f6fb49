/*
 * Declares disposable wrapper contracts for 3x3 and 3x4 matrices, each with a companion interface
 * of static-style operations. IMMatrix3x4 can be read and written as an IMMatrix3x3 plus a vector
 * through GetRotationMatrix/SetRotationMatrix and GetTranslationVector/SetTranslationVector.
 * Members prefixed Init or Set configure the instance they are called on and return void or an
 * int. Transform, Transpose, TimesTranspose and the static Invert return a matrix value instead.
 */
using System;

namespace valradex.Math.Algebra
{
	#region "Types publics"

	/**
	 * 3x3 matrix wrapper.
	 */
	public interface IMMatrix3x3 : IWrapper, IDisposable
	{
		/// <summary>
		/// Transform is chosen by argument type: a matrix or a scalar yields an IMMatrix3x3, while
		/// a vector yields a vector and a point yields a point.
		/// </summary>
		IMMatrix3x3 Transform(IMMatrix3x3 Matrix_On_Right_of_Operator);
		MGVectorT<double> Transform(MGVectorT<double> VectorToMult);
		valradex.Point.MGPointT<double> Transform(valradex.Point.MGPointT<double> PointToMult);
		IMMatrix3x3 Transform(double iValueToMult);
		bool IsEqual(IMMatrix3x3 MatrixToCompare);
		bool IsNotEqual(IMMatrix3x3 MatrixToCompare);
		void ProductMatrixPoint2D(valradex.Point.MGPointT<double> Point, ref valradex.Point.MGPointT<double> Result);
		/// <summary>
		/// The byte parameters of GetRow, GetColumn and SetColumn are named as starting at 1, e.g.
		/// 3 for the last of three; InitRow's byte position carries no such naming.
		/// </summary>
		void InitRow(MGVectorT<double> Row, byte position);
		MGVectorT<double> GetRow(byte Row_number_starting_at_1);
		MGVectorT<double> GetColumn(byte Column_number_starting_at_1);
		MGVectorT<double> GetDirX();
		MGVectorT<double> GetDirY();
		MGVectorT<double> GetDirZ();
		MGVectorT<double> GetDir(short iDir);
		void SetColumn(MGVectorT<double> ColumnToSet, byte Column_number_starting_at_1);
		int InitLandmarkZ(MGVectorT<double> Vz);
		void InitIdentity();
		bool IsIdentity();
		bool IsNull();
		bool IsOrthonormal(bool iKeepOnlyDirectRotation = false);
		bool IsDiagonalAndPositive();
		void InitNull();
		/// <summary>
		/// The single-angle InitRotOx, InitRotOy and InitRotOz take radians and return void. The
		/// InitRotOz and InitRot overloads that align one point or vector onto another return an
		/// int.
		/// </summary>
		void InitRotOx(double Rotation_angle_in_radian);
		void InitRotOy(double Rotation_angle_in_radian);
		void InitRotOz(double Rotation_angle_in_radian);
		int InitRotOz(MGVectorT<double> Vector_with_Yzero_after_rotation);
		int InitRotOz(valradex.Point.MGPointT<double> Point_with_Yzero_after_rotation);
		int InitRotOz(MGVectorT<double> Fixed_Vector, MGVectorT<double> Vector_to_Align_on_Fixed_Vector);
		int InitRotOz(valradex.Point.MGPointT<double> Fixed_Point, valradex.Point.MGPointT<double> Point_to_Align_on_Fixed_Point);
		int InitRot(MGVectorT<double> Fixed_Vector, MGVectorT<double> Vector_to_Align_on_Fixed_Vector);
		int InitRot(valradex.Point.MGPointT<double> Fixed_Point, valradex.Point.MGPointT<double> Point_to_Align_on_Fixed_Point);
		int InitRot(MGVectorT<double> FixedVector1, MGVectorT<double> FixedVector2, MGVectorT<double> MobileVector1, MGVectorT<double> MobileVector2);
		int InitRot(valradex.Point.MGPointT<double> FixedPoint1, valradex.Point.MGPointT<double> FixedPoint2, valradex.Point.MGPointT<double> MobilePoint1, valradex.Point.MGPointT<double> MobilePoint2);
		/// <summary>
		/// These two InitRot overloads take their angle unit explicitly. The three-angle form also
		/// takes a short iSequence, which fixes which of its overloads a call resolves to.
		/// </summary>
		int InitRot(MGVectorT<double> AxisVect, double Ang, int Unit);
		int InitRot(double AngX, double AngY, double AngZ, short Unit, short iSequence);
		void InitVal(double V1, double V2, double V3, double V4, double V5, double V6, double V7, double V8, double V9);
		IMMatrix3x3 Transpose();
		double Determinant();
		/// <summary>
		/// InitInverse takes the source matrix and returns an int, whereas IMMatrix3x3Static.Invert
		/// returns an IMMatrix3x3.
		/// </summary>
		int InitInverse(IMMatrix3x3 iMat);
		void InitFromVect(MGVectorT<double> VDir1, int Dir1, MGVectorT<double> VDir2, int Dir2);
		/// <summary>
		/// U, S and Vt are ordinary IMMatrix3x3 arguments, not ref, so the caller must supply three
		/// existing instances before the call; ComputeGramSchmidtOrtho likewise takes its ortho
		/// matrix as an existing instance.
		/// </summary>
		void ComputeSVD(IMMatrix3x3 U, IMMatrix3x3 S, IMMatrix3x3 Vt);
		void ComputeGramSchmidtOrtho(IMMatrix3x3 ortho);
		void Interpolate(double iParam, IMMatrix3x3 iMat0, IMMatrix3x3 iMat1);
		IMMatrix3x3 TimesTranspose(IMMatrix3x3 iMat);
		void ToAxisAngle(ref MGVectorT<double> rkAxis, ref double rfAngle);
		MGVectorT<double> GetScaleXYZ();
		bool IsScaleTransform();
		bool IsRotationTransform();
	}

	/**
	 * 3x3 matrix static functions.
	 */
	public interface IMMatrix3x3Static
	{
		/// <summary>
		/// These helpers take the matrix as an explicit first argument. The two products write
		/// through a ref Result, and Solve3Equations writes Solution by ref while returning an int.
		/// </summary>
		void ProductMatrixPoint(IMMatrix3x3 Mat, valradex.Point.MGPointT<double> Point, ref valradex.Point.MGPointT<double> Result);
		void ProductMatrixVector(IMMatrix3x3 Mat, MGVectorT<double> Vector, ref MGVectorT<double> Result);
		IMMatrix3x3 Invert(IMMatrix3x3 iMat);
		int Solve3Equations(IMMatrix3x3 Matrix, MGVectorT<double> Vector, ref MGVectorT<double> Solution);
	}

	/**
	 * 3x4 matrix wrapper.
	 */
	public interface IMMatrix3x4 : IWrapper, IDisposable
	{
		/// <summary>
		/// Transform here has overloads only for another 3x4 matrix and for a point; unlike
		/// IMMatrix3x3, there is no vector overload.
		/// </summary>
		IMMatrix3x4 Transform(IMMatrix3x4 Matrix_On_Right_of_Operator);
		valradex.Point.MGPointT<double> Transform(valradex.Point.MGPointT<double> PointToMult);
		bool IsEqual(IMMatrix3x4 MatrixToCompare);
		bool IsNotEqual(IMMatrix3x4 MatrixToCompare);
		/// <summary>
		/// A point can be multiplied three ways: Transform returns the result, this
		/// ProductMatrixPoint writes oResult by ref, and IMMatrix3x4Static.ProductMatrixPoint does
		/// the same with the matrix passed in.
		/// </summary>
		void ProductMatrixPoint(valradex.Point.MGPointT<double> iPoint, ref valradex.Point.MGPointT<double> oResult);
		void ProductMatrixPoint2D(valradex.Point.MGPointT<double> Point, ref valradex.Point.MGPointT<double> Result);
		void InitIdentity();
		bool IsIdentity();
		/// <summary>
		/// Every scale initializer takes a center point. InitScale takes one factor and
		/// InitScaleXYZ takes one per axis. GetScaleXYZ reads per-axis factors back through three
		/// ref doubles, and the axis and plane forms return an int.
		/// </summary>
		void InitScale(valradex.Point.MGPointT<double> Scale_center, double GlobalScale);
		void InitScaleXYZ(valradex.Point.MGPointT<double> Scale_center, double XScale, double YScale, double ZScale);
		void GetScaleXYZ(ref double oXScale, ref double oYScale, ref double oZScale);
		int InitScaleAxis(valradex.Point.MGPointT<double> Scale_center, MGVectorT<double> AxisVect, double Scale);
		int InitScalePlane(valradex.Point.MGPointT<double> Scale_center, MGVectorT<double> PlaneDir, double Scale);
		void InitMirrorPnt(valradex.Point.MGPointT<double> MirrorCenter);
		void InitMirrorAxis(valradex.Point.MGPointT<double> AxisP1, valradex.Point.MGPointT<double> AxisP2);
		void InitMirrorPlane(valradex.Point.MGPointT<double> PlaneP0, valradex.Point.MGPointT<double> PlaneP1, valradex.Point.MGPointT<double> PlaneP2);
		void InitMirrorPlane(valradex.Point.MGPointT<double> PlanePnt, MGVectorT<double> NormalVect);
		void InitRotX(valradex.Point.MGPointT<double> RotationCenter, double AngleInRadian);
		void InitRotY(valradex.Point.MGPointT<double> RotationCenter, double AngleInRadian);
		void InitRotZ(valradex.Point.MGPointT<double> RotationCenter, double AngleInRadian);
		int InitRot(valradex.Point.MGPointT<double> Rot_center, valradex.Point.MGPointT<double> Fixed_Pt, valradex.Point.MGPointT<double> Pt_to_Align);
		int InitRot(valradex.Point.MGPointT<double> AxisPt1, valradex.Point.MGPointT<double> AxisPt2, double Ang, int Unit);
		int InitRot(valradex.Point.MGPointT<double> AxisPt1, MGVectorT<double> AxisVect, double Ang, int Unit);
		/// <summary>
		/// Each InitAlign overload takes fixed points first, then the same number of mobile points
		/// in matching order.
		/// </summary>
		int InitAlign(valradex.Point.MGPointT<double> Fixed_P1, valradex.Point.MGPointT<double> Fixed_P2, valradex.Point.MGPointT<double> Mobile_P1, valradex.Point.MGPointT<double> Mobile_P2);
		int InitAlign(valradex.Point.MGPointT<double> Fixed_P1, valradex.Point.MGPointT<double> Fixed_P2, valradex.Point.MGPointT<double> Fixed_P3, valradex.Point.MGPointT<double> Mobile_P1, valradex.Point.MGPointT<double> Mobile_P2, valradex.Point.MGPointT<double> Mobile_P3);
		/// <summary>
		/// Each direction vector is paired with a short selector here, whereas
		/// IMMatrix3x3.InitFromVect uses int selectors.
		/// </summary>
		void InitFromVectAndOrg(valradex.Point.MGPointT<double> Origin, MGVectorT<double> VDir1, short Dir1, MGVectorT<double> VDir2, short Dir2);
		IMMatrix3x3 GetRotationMatrix();
		void SetRotationMatrix(IMMatrix3x3 iMatrix);
		MGVectorT<double> GetTranslationVector();
		void SetTranslationVector(MGVectorT<double> iVect);
		int InitInverse(IMMatrix3x4 iMat);
		bool IsNull();
		void Interpolate(double iParam, IMMatrix3x4 iMat0, IMMatrix3x4 iMat1);
	}

	/**
	 * 3x4 matrix static functions.
	 */
	public interface IMMatrix3x4Static
	{
		void ProductMatrixPoint(IMMatrix3x4 iMat, valradex.Point.MGPointT<double> iPoint, ref valradex.Point.MGPointT<double> oResult);
		IMMatrix3x4 Invert(IMMatrix3x4 iMat);
	}

	#endregion
}
