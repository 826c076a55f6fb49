using System;
using valradex;
using valradex.Data.Line;
using valradex.Point;
using valradex.Math;
using valradex.Data.Cloud;

namespace belleLix.Algo.Extraction.ConvexHull2D
{
	/// <summary>
	/// Builds a 2D convex hull as a multiline, relative to the plane given by PlanePoint and
	/// PlaneNormal.
	/// </summary>
	public class Input
	{
		public IMPointCloud InitialCloud; ///< Initial cloud.
		public MGVectorT<double> PlaneNormal;   ///< Plane normal.
		public MGPointT<double> PlanePoint;  ///< Plane point.
		/// <summary>
		/// Defaults to true, so the output is treated as planar unless the caller sets this to
		/// false.
		/// </summary>
		public bool IsConvexHullPlanar = true;    ///< True if multiline is planar.
		public ProgressDelegate TheThermometer;   ///< Progress delegate.
	}

	public class Output
	{
		public IMMultiline ConvexHull;  ///< generated convex hull
	}
}
