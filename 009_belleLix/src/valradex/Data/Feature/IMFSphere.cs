/*
 * Declares the contract for a sphere feature, set only by a center and a radius, with surface,
 * volume and point-distance queries.
 */
using System;

namespace valradex.Data.Feature
{
    public interface IMFSphere : IMGFeature, IMGComp, IWrapper, IDisposable
    {
		new void InitNull();
		bool Transform(Math.Algebra.IMMatrix3x4 iMatToMult);
		/// <summary>
		/// No direction vectors are passed here, unlike the planar features.
		/// </summary>
		void Init(Point.MGPointT<double> iCenter, double iRadius);
		double GetRadius();
        void SetRadius(double iRadius);
        double GetSurface();
        double GetVolume();
        double PointDistance(Point.MGPointT<double> iPoint, bool iCalcIn3D = true, Point.MGPointT<double>? ProjPoint = null, Math.MGVectorT<double>? localNormal = null);
        int GetBoundingBox(ref Point.MGPointT<double> TheLowerPoint, ref Point.MGPointT<double> TheUpperPoint);
        short GetHighestPoint(Math.MGVectorT<double> iDirection, ref Point.MGPointT<double> oHighestPnt);
        uint DiscretizeNumber(double DiscValue);
        double DiscretizeDeviation(uint NbPoint);
        Point.MGPointT<double> GetClosestVertex(Point.MGPointT<double> iPoint);
	};
}
