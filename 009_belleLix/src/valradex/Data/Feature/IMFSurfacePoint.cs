/*
 * Declares the contract for a surface-point feature, defined by a center, a normal direction and a
 * length, with the shared geometric queries.
 */
using System;

namespace valradex.Data.Feature
{
    public interface IMFSurfacePoint : IMGFeature, IMGComp, IWrapper, IDisposable
    {
		new void InitNull();
		bool Transform(Math.Algebra.IMMatrix3x4 iMatToMult);
		/// <summary>
		/// Takes no X direction, so only the normal fixes its orientation.
		/// </summary>
		void Init(Point.MGPointT<double> iCenter, Math.MGVectorT<double> iNormalDir, double iLength);
		double GetLength();
        void SetLength(double iLength);
        short GetHighestPoint(Math.MGVectorT<double> iDirection, ref Point.MGPointT<double> oHighestPnt);
        int GetBoundingBox(ref Point.MGPointT<double> TheLowerPoint, ref Point.MGPointT<double> TheUpperPoint);
        uint DiscretizeNumber(double DiscValue);
        double DiscretizeDeviation(uint NbPoint);
        double GetMainDimension();
        bool IsPlanar();
        /// <summary>
        /// The parameter named Point2Set plays the same role as iPoint in the sibling interfaces.
        /// </summary>
        Point.MGPointT<double> GetClosestVertex(Point.MGPointT<double> Point2Set);
        double PointDistance(Point.MGPointT<double> iPoint, bool iCalcIn3D = true, Point.MGPointT<double>? ProjPoint = null, Math.MGVectorT<double>? localNormal = null);
	};
}
