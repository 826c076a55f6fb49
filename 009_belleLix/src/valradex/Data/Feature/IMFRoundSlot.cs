/*
 * Declares the contract for a rounded slot, set by a center, a frame, a length and a width. It
 * exposes the two end centers and two circles, named A and B, along with measures and point
 * queries.
 */
using System;

namespace valradex.Data.Feature
{
    public interface IMFRoundSlot : IMGFeature, IMGComp, IWrapper, IDisposable
    {
		new void InitNull();
		bool Transform(Math.Algebra.IMMatrix3x4 iMatToMult);
		void Init(Point.MGPointT<double> iCenter, Math.MGVectorT<double> iNormalDir, Math.MGVectorT<double> iXDir, double iLength, double iWidth);
		double GetLength();
        void SetLength(double iLength);
        double GetWidth();
        void SetWidth(double iWidth);
        double PointDistance(Point.MGPointT<double> iPoint, bool iCalcIn3D = true, Point.MGPointT<double>? ProjPoint = null, Math.MGVectorT<double>? localNormal = null);
        int GetBoundingBox(ref Point.MGPointT<double> TheLowerPoint, ref Point.MGPointT<double> TheUpperPoint);
        short GetHighestPoint(Math.MGVectorT<double> iDirection, ref Point.MGPointT<double> oHighestPnt);
        uint DiscretizeNumber(double DiscValue);
        double DiscretizeDeviation(uint NbPoint);
        double GetMainDimension();
        double GetSecondDimension();
        /// <summary>
        /// The A and B end centers each come as a point, and the matching circles come as IMFCircle
        /// objects from the methods that follow.
        /// </summary>
        Point.MGPointT<double> GetCenterA();
        Point.MGPointT<double> GetCenterB();
        IMFCircle GetCircleA();
        IMFCircle GetCircleB();
        /// <summary>
        /// Circumference and perimeter are separate members, so they need not return the same
        /// value.
        /// </summary>
        double GetCircumference();
        double GetPerimeter();
        bool IsPlanar();
        Point.MGPointT<double> GetClosestVertex(Point.MGPointT<double> iPoint);
	};
}
