/*
 * Declares the contract for a regular polygon feature, defined by a center, a frame, a side count
 * and an inner diameter. It can be fitted to a point cloud or set directly.
 */
using System;

namespace valradex.Data.Feature
{
    public interface IMFRegularPolygon : IMGFeature, IMGComp, IWrapper, IDisposable
    {
		new void InitNull();
		/// <summary>
		/// Only the cloud and the method are required. The elimination count and force default to
		/// 0, and the two output clouds and the progress callback default to null.
		/// </summary>
		int InitBest(Cloud.IMPointCloud iCloud, MMF_CreateMethod_RegularPolygon iMethod, uint iNbPointElim = 0, Cloud.IMPointCloud oWorstPoints = null, Cloud.IMPointCloud oBestPoints = null, uint iForce = 0, ProgressDelegate iProgressBar = null);
		bool Transform(Math.Algebra.IMMatrix3x4 iMatToMult);
        /// <summary>
        /// The side count is a ulong. Only the inner diameter is given here; the outer diameter has
        /// a getter but no setter.
        /// </summary>
        void Init(Point.MGPointT<double> iCenter, Math.MGVectorT<double> iNormalDir, Math.MGVectorT<double> iXDir, ulong iNumberOfSides, double iInnerDiameter);
        ulong GetNumberOfSides();
        void SetNumberOfSides(ulong iNumberOfSides);
        double GetInnerDiameter();
        double GetOuterDiameter();
        void SetInnerDiameter(double iInnerDiameter);
        double GetPerimeter();
        double PointDistance(Point.MGPointT<double> iPoint, bool iCalcIn3D = true, Point.MGPointT<double>? ProjPoint = null, Math.MGVectorT<double>? localNormal = null);
        int GetBoundingBox(ref Point.MGPointT<double> TheLowerPoint, ref Point.MGPointT<double> TheUpperPoint);
        short GetHighestPoint(Math.MGVectorT<double> iDirection, ref Point.MGPointT<double> oHighestPnt);
        uint DiscretizeNumber(double DiscValue);
        double DiscretizeDeviation(uint NbPoint);
        double GetMainDimension();
        bool IsPlanar();
        Point.MGPointT<double> GetClosestVertex(Point.MGPointT<double> iPoint);
	};
}
