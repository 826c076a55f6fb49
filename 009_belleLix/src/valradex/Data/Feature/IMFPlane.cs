/*
 * Declares the contract for a planar rectangular feature: how it is built, how it is measured
 * against points, and how it is discretized. A plane can be built from a center and directions,
 * from a multiline, from three points, or from a point table with optional overrides. Once built,
 * it answers geometric queries such as distance, bounding box, extreme point in a direction and
 * borders. It can also take its orientation from a cloud.
 */
using System;
using System.Collections.Generic;

namespace valradex.Data.Feature
{
	public interface IMFPlane : IMGFeature, IMGComp, IWrapper, IDisposable
	{
		/// <summary>
		/// Typed to IMFPlane. The new modifier marks it as hiding a like-named inherited member, so
		/// calls through this interface resolve here.
		/// </summary>
		new bool IsEqual(IMFPlane iObjToCompare);
		new bool IsNotEqual(IMFPlane iObjToCompare);

		new void InitNull();

		bool Transform(Math.Algebra.IMMatrix3x4 iMatToMult);

		Math.MGVectorT<double> GetOrientedNormal();
		/// <summary>
		/// The full overload fixes the frame and the extent. The two-argument overload below gives
		/// only a center and a normal.
		/// </summary>
		void Init(Point.MGPointT<double> iCenter, Math.MGVectorT<double> iNormalDir, Math.MGVectorT<double> iXDir, double iLength, double iWidth);
		void Init(Point.MGPointT<double> iCenter, Math.MGVectorT<double> iNormalDir);
		/// <summary>
		/// Returns an int status, while the three-point overload returns a bool, so callers must
		/// check each one differently.
		/// </summary>
		int Init(Line.IMMultiline iMultiline);
		bool Init(Point.MGPointT<double> P0, Point.MGPointT<double> P1, Point.MGPointT<double> P2);
		/// <summary>
		/// The table is passed by ref. Each optional override defaults to null, which leaves that
		/// value out of the call.
		/// </summary>
		int Init(ref Point.MGPointT<double>[] iPointTable, Point.MGPointT<double>? iCenter = null, Math.MGVectorT<double>? iNormal = null, Math.MGVectorT<double>? iXDir = null, double? iWidth = null, double? iLength = null);
        double GetLength();
        void SetLength(double iLength);
        double GetWidth();
        void SetWidth(double iWidth);
        double GetSurface();
        double PointDistance(Point.MGPointT<double> iPoint, bool iCalcIn3D = true, Point.MGPointT<double>? oProjPoint = null, Math.MGVectorT<double>? oLocalNormal = null);
        /// <summary>
        /// Both corners come back to the caller through the ref arguments, and the int return
        /// carries the status.
        /// </summary>
        int GetBoundingBox(ref Point.MGPointT<double> iLowerPoint, ref Point.MGPointT<double> iUpperPoint);
        short GetHighestPoint(Math.MGVectorT<double> iDirection, ref Point.MGPointT<double> oHighestPnt);
        /// <summary>
        /// DiscretizeNumber turns a double into a uint count, and DiscretizeDeviation turns a count
        /// back into a double.
        /// </summary>
        uint DiscretizeNumber(double iDiscValue);
        double DiscretizeDeviation(uint iNbPoint);
        IList<Line.IMMultiline> GetBorders();
        double GetMainDimension();
        double GetSecondDimension();
        bool IsPlanar();
        Point.MGPointT<double> GetClosestVertex(Point.MGPointT<double> iPoint);
        int OptimizeOrientation(Cloud.IMGCloud iCloud);

    };
}
