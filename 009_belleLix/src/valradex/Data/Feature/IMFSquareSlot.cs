/*
 * Declares the contract for a rectangular slot with a length and a width. It can be fitted to a
 * point cloud in three ways: the general InitBest with a method selector, InitBestRectangle, which
 * also reports fit statistics, and BestFit, which takes only a cloud. It can also be set directly
 * from a center and a frame.
 */
using System;

namespace valradex.Data.Feature
{
    public interface IMFSquareSlot : IMGFeature, IMGComp, IWrapper, IDisposable
    {
		new void InitNull();
		int InitBest(Cloud.IMPointCloud iCloud, MMF_CreateMethod_SquareSlot iMethod, uint iNbPointElim
						 = 0, Cloud.IMPointCloud oWorstPoints = null, Cloud.IMPointCloud oBestPoints = null, uint iForce = 0, ProgressDelegate iProgressBar = null);
		/// <summary>
		/// The distance to the worst point and the standard deviation are written back through the
		/// ref arguments. iNbPointElim has no default here, unlike in InitBest.
		/// </summary>
		int InitBestRectangle(Cloud.IMPointCloud iCloud, uint iNbPointElim, ref double oDistWorstPoint, ref double oStandardDeviation
							  , Cloud.IMPointCloud oWorstPoints = null, Cloud.IMPointCloud oBestPoints = null, ProgressDelegate iProgressBar = null);

		/// <summary>
		/// Takes no method, elimination count or progress callback, and returns only an int status.
		/// </summary>
		int BestFit(Cloud.IMPointCloud iCloud);
		bool Transform(Math.Algebra.IMMatrix3x4 iMatToMult);

		void Init(Point.MGPointT<double> iCenter, Math.MGVectorT<double> iNormalDir, Math.MGVectorT<double> iXDir, double iLength, double iWidth);
		double GetLength();
        void SetLength(double iLength);
        double GetWidth();
        void SetWidth(double iWidth);
        double GetPerimeter();
        double PointDistance(Point.MGPointT<double> iPoint, bool iCalcIn3D = true, Point.MGPointT<double>? ProjPoint = null, Math.MGVectorT<double>? localNormal = null);
        int GetBoundingBox(ref Point.MGPointT<double> TheLowerPoint, ref Point.MGPointT<double> TheUpperPoint);
        short GetHighestPoint(Math.MGVectorT<double> iDirection, ref Point.MGPointT<double> oHighestPnt);
        uint DiscretizeNumber(double DiscValue);
        double DiscretizeDeviation(uint NbPoint);
        double GetMainDimension();
        double GetSecondDimension();
        double GetSurface();
        bool IsPlanar();
        Point.MGPointT<double> GetClosestVertex(Point.MGPointT<double> iPoint);

	};
}
